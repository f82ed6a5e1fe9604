using System;

namespace QuadaRa
{
    public static class QuadaRaEditorHelper
    {
        // a value that can be shown and typed as one string
        public static bool isBasicType(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal);
        }
    }
}
