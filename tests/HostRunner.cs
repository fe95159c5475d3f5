using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Tests
{
	/// <summary>
	/// Runs the host as a user would: `dotnet Game.dll --data FRESH_DIR [args]` from the test
	/// assembly's folder, with a command script on stdin.
	/// </summary>
	public static class HostRunner
	{
		public class Result
		{
			public string stdout;
			public string stderr;
			public int exitCode;
			public string dataDir;
		}

		/// <summary>The screen blocks `show` printed, in order.</summary>
		public static List<string> Shows(string stdout)
		{
			List<string> shows = new List<string>();
			for (int i = stdout.IndexOf("[show]\n"); i >= 0; i = stdout.IndexOf("[show]\n", i + 1)) {
				shows.Add(stdout.Substring(i, stdout.IndexOf("[show] end", i) - i));
			}
			return shows;
		}

		/// <summary>
		/// Runs the script (commands one a line). Like a user who waits for the game to load, it
		/// types the script only once stdout has shown a line holding `after` (none: at once; the
		/// game scene's default is the preloader going). The whole run must end within timeoutSeconds.
		/// </summary>
		public static Result Run(string script, string args = "", string dataDir = null, int timeoutSeconds = 90, string after = "[preloader] hidden")
		{
			string dir = Path.GetDirectoryName(typeof(HostRunner).Assembly.Location);
			if (dataDir == null) {
				dataDir = Path.Combine(Path.GetTempPath(), "hosttest-" + Guid.NewGuid().ToString("N"));
			}
			Directory.CreateDirectory(dataDir);
			ProcessStartInfo psi = new ProcessStartInfo("dotnet");
			psi.ArgumentList.Add(Path.Combine(dir, "Game.dll"));
			psi.ArgumentList.Add("--data");
			psi.ArgumentList.Add(dataDir);
			foreach (string a in args.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
				psi.ArgumentList.Add(a);
			}
			psi.WorkingDirectory = dataDir;
			psi.RedirectStandardInput = true;
			psi.RedirectStandardOutput = true;
			psi.RedirectStandardError = true;
			psi.StandardOutputEncoding = Encoding.UTF8;
			psi.StandardErrorEncoding = Encoding.UTF8;
			using (Process p = Process.Start(psi)) {
				StringBuilder output = new StringBuilder();
				ManualResetEventSlim ready = new ManualResetEventSlim(string.IsNullOrEmpty(after));
				Task outText = Task.Run(() => {
					string line;
					while ((line = p.StandardOutput.ReadLine()) != null) {
						lock (output) output.Append(line).Append('\n');
						if (!ready.IsSet && line.Contains(after)) ready.Set();
					}
					ready.Set();
				});
				Task<string> errText = p.StandardError.ReadToEndAsync();
				Stopwatch clock = Stopwatch.StartNew();
				bool loaded = ready.Wait(timeoutSeconds * 1000);
				StreamWriter stdin = new StreamWriter(p.StandardInput.BaseStream, new UTF8Encoding(false));
				try {
					if (loaded) stdin.Write(script.Replace("\r\n", "\n"));
					stdin.Close();
				}
				catch (IOException) {
				}
				int left = Math.Max(1000, timeoutSeconds * 1000 - (int)clock.ElapsedMilliseconds);
				if (!p.WaitForExit(left)) {
					p.Kill(true);
					p.WaitForExit();
					throw new TimeoutException("host still running after " + timeoutSeconds + " s\n" + output + errText.Result);
				}
				p.WaitForExit();
				outText.Wait();
				return new Result { stdout = output.ToString(), stderr = errText.Result, exitCode = p.ExitCode, dataDir = dataDir };
			}
		}
	}
}
