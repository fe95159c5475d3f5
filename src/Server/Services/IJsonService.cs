/*
 * Server-side twin of the Root JSON service: object to JSON string and back.
 */
using Newtonsoft.Json;
using System;

namespace Server.Services
{
    public interface IJsonService
    {
        string ToJson (System.Object obj);
        T FromJson<T> (string json);
    }
}
