using System;
using Newtonsoft.Json.Linq;

namespace Server.Services
{
    /// <summary>
    /// Inverse pair: GetArgsJson writes the array string that GetArgs reads back.
    /// </summary>
    public interface IArguments
    {
        //Get JToken[] from string Json Array
        JToken[] GetArgs (string strArgs);
        //Convert an array of data into a string Json Array
        string GetArgsJson (params object[] data);
    }
}
