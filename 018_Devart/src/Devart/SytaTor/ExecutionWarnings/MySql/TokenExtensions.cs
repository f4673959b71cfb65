/*
 * Classifies lexer tokens by comparing their numeric Type against fixed token ids, and by RealType
 * for comments, so the parser can pick a dispatch method. The category helpers look a token's type
 * up in the MySqlTokens category table and test flag bits.
 */
using System.Linq;
using Devart.SytaTor.LanguageService;
using Devart.SytaTor.LanguageService.Lexer;
using Devart.SytaTor.LanguageService.MySql;

namespace Devart.SytaTor.ExecutionWarnings.MySql
{
    public static class TokenExtensions
    {
        /// <summary>
        /// Returns false instead of indexing when the type lies outside the category table.
        /// </summary>
        public static bool IsStatement(this IToken token)
        {
            if (!token.HasCategory()) return false;

            return token.BelongTo(TokenCategory.Statement);
        }

        /// <summary>
        /// Four token ids count as identifiers. A type that passes one of the keyword checks below
        /// never passes this one, since each check compares against different ids.
        /// </summary>
        public static bool IsIdentifier(this IToken token)
        {
            return
                token.Type == 16 ||
                token.Type == 71 ||
                token.Type == 13 ||
                token.Type == 596;
        }

        public static bool IsStatementDelimiter(this IToken token)
        {
            return token.Type == 27 || token.Type == 26;
        }

        public static bool IsLowPriority(this IToken token)
        {
            return token.Type == 840;
        }

        public static bool IsIgnore(this IToken token)
        {
            return token.Type == 602;
        }

        public static bool IsSet(this IToken token)
        {
            return token.Type == 1331;
        }

        public static bool IsCreate(this IToken token)
        {
            return token.Type == 312;
        }

        public static bool IsTable(this IToken token)
        {
            return token.Type == 1545;
        }  

        

        public static bool IsUpdate(this IToken token)
        {
            return token.Type == 1634;
        }

        public static bool IsDelete(this IToken token)
        {
            return token.Type == 373;
        }

        public static bool IsTruncate(this IToken token)
        {
            return token.Type == 1605;
        }

        public static bool IsWhere(this IToken token)
        {
            return token.Type == 1691;
        }

        public static bool IsFrom(this IToken token)
        {
            return token.Type == 524;
        }

        public static bool IsLimit(this IToken token)
        {
            return token.Type == 807;
        }

        /// <summary>
        /// Uses RealType, not Type, so the comment test is independent of every Type-based check.
        /// </summary>
        public static bool IsComment(this IToken token)
        {
            return token.RealType == 11 ||
                   token.RealType == 12;
        }

        public static bool IsBegin(this IToken token)
        {
            return token.Type == 160;
        }

        public static bool HasCategory(this IToken token)
        {
            // The upper bound is exclusive, so every type that passes this check is a valid index
            // into the category table.
            return token.Type >= 0 && token.Type < MySqlTokens.Categories.Count();
        }

        /// <summary>
        /// Indexes the table directly, so callers must first make sure HasCategory holds; a
        /// negative or too-large type would be out of range.
        /// </summary>
        public static TokenCategory GetCategoty(this IToken token)
        {
            return MySqlTokens.Categories[token.Type].Category;
        }
        /*
           Compares token category
        */

        public static bool BelongTo(this IToken token, TokenCategory category)
        {
            if (token.Type >= MySqlTokens.Categories.Count() || token.Type < 0) return false;
            // All bits of the requested category must be set: a token category of 0b1110 belongs
            // to 0b0110 but not to 0b0001.
            return (token.GetCategoty() & category) == category;
        }
    }
}
