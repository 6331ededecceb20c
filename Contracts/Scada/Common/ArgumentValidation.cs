using System;

namespace Scada.Common
{
    public static class ArgumentValidation
    {
        /// <summary>
        /// Throws ArgumentNullException when the value is null.
        /// </summary>
        public static void Validate(string name, object value)
        {
            if (value == null)
                throw new ArgumentNullException(name);
        }
    }
}
