/*
 * Logging hook taking any object plus an optional context string defaulting to null.
 */
namespace Server.Services
{
    public interface ILogDebug
    {
        void Log (object obj, string context = null);
    }
}
