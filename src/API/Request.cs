/*
 * Carries named string values that are posted as form fields, plus optional file bytes that only
 * subclasses can set for upload bodies.
 */
using Proyecto26;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Ralleria;

namespace API {
    public class Request : Dictionary<string, string> {
        public string Raw => ToRequestDictionary().ToJson();

        public byte[] File { get; protected set; }

        /// <summary>
        /// Made for https://github.com/Proyecto26/RestClient which we are using.
        /// </summary>
        /// <returns></returns>
        internal Dictionary<string, string> ToRequestDictionary() => this;
    }
}
