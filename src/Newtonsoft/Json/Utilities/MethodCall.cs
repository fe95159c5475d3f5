/*
 * Delegate invoking a method on a target with loose arguments, returning TResult.
 */
namespace Newtonsoft.Json.Utilities
{
    internal delegate TResult MethodCall<T, TResult>(T target, params object[] args);
}
