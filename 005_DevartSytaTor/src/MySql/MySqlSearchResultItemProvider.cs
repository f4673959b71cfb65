/*
 * Supplies display captions for two search result column keys, passing any other key through
 * unchanged, and marks every property except Schema as bindable.
 */
using System;

namespace Devart.SytaTor.MySql
{
    public class MySqlSearchResultItemProvider : ISearchResultItemProvider
    {
        #region ISearchResultItemProvider Members

        public string GetPropertyDisplayName(string name)
        {
            // The comparison is ordinal and case-sensitive, so a key in different casing falls
            // through to the default.
            if (name.Equals("SqlSearchColumnDatabases"))
                return SqlSearchSR.Databases;

            if (name.Equals("SqlSearchColumnDatabase"))
                return CommonServicesSR.SqlSearchColumnDatabase;

            return name;
        }

        public bool IsBindableProperty(string name)
        {
            // Only the exact name Schema gives false; a null name throws, since Equals is called
            // on it.
            return false == name.Equals("Schema");
        }

        public string DatabasesCaptionText
        {
            get { return SqlSearchSR.Databases; }
        }

        #endregion
    }
}
