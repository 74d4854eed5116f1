// Stand-in for the maker's TS.Json settings (PLAN §3): global settings and a scoped override, applied through Newtonsoft.Json.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace TS.Json
{
    public enum TextCase
    {
        Default,
        PascalCase,
        CamelCase
    }

    /// <summary>One set of JSON settings; a null member falls back to the global one.</summary>
    public class Config
    {
        public bool? IncludeNullValues { get; set; }

        public bool? TreatEnumAsInteger { get; set; }

        public TextCase? TextCase { get; set; }
    }

    public static class JsConfig
    {
        [ThreadStatic]
        private static Config scoped;

        public static bool IncludeNullValues { get; set; }

        public static bool TreatEnumAsInteger { get; set; }

        public static TextCase TextCase { get; set; }

        /// <summary>Applies the config on this thread until the returned scope is disposed.</summary>
        public static IDisposable With(Config config)
        {
            var scope = new Scope(scoped);
            scoped = config;
            return scope;
        }

        internal static JsonSerializerSettings CreateSettings()
        {
            var includeNull = scoped?.IncludeNullValues ?? IncludeNullValues;
            var enumAsInt = scoped?.TreatEnumAsInteger ?? TreatEnumAsInteger;
            var textCase = scoped?.TextCase ?? TextCase;
            var settings = new JsonSerializerSettings
            {
                NullValueHandling = includeNull ? NullValueHandling.Include : NullValueHandling.Ignore
            };
            if (!enumAsInt)
            {
                settings.Converters.Add(new StringEnumConverter());
            }
            if (textCase == TextCase.CamelCase)
            {
                settings.ContractResolver = new CamelCasePropertyNamesContractResolver();
            }
            return settings;
        }

        private sealed class Scope : IDisposable
        {
            private readonly Config previous;

            public Scope(Config previous)
            {
                this.previous = previous;
            }

            public void Dispose()
            {
                scoped = previous;
            }
        }
    }
}
