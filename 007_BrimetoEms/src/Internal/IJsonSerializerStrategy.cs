// Simple JSON
// https://github.com/facebook-csharp-sdk/simple-json

namespace Brimeto.Ems.Internal
{
    using System;

    [System.CodeDom.Compiler.GeneratedCode("simple-json", "1.0.0")]
    internal interface IJsonSerializerStrategy
    {
        bool TrySerializeNonPrimitiveObject(object input, out object output);
        object DeserializeObject(object value, Type type);
    }
}
