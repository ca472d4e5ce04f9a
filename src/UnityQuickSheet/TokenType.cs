/*
 * Three token kinds numbered Comma 0, Quote 1, Value 2; Comma is the default.
 */
namespace UnityQuickSheet
{
    #region Token Type

    public enum TokenType
    {
        Comma, Quote, Value
    }

    #endregion
}
