using UnityEngine;

namespace UnityQuickSheet
{
    /// <summary>
    /// A token.
    /// </summary>
    public class Token
    {
		public Token (TokenType type, string value) 
		{
            Value = value;
            Type = type;
		}

        /// <summary>
        /// Gets the value of the token.
        /// </summary>
        public string Value
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the type of the token.
        /// </summary>
        public TokenType Type
        {
            get;
            private set;
        }
    }
}
