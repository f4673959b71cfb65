/*
 * Registers three search services with the container as singletons, and declares a plain holder
 * for a query with owner and object types plus an enumeration of searchable object kinds.
 */
using System.Collections.Generic;
using System;
using Devart.SytaTor.SqlSearch.Provider;
using System.Windows.Forms;
using Devart.SytaTor.SqlSearch;
using Devart.Shell;
using Devart.Shell.Integration.Interfaces;
using Devart.SytaTor;
using Devart.SytaTor.MySql;

namespace Devart.SytaTor.SqlSearch.MySql
{
	[IocRegistration]
	internal class IocModuleRegistration : IIocModuleRegistration
	{
		public void Register(IIocContainerBuilder builder)
		{
			// Each call binds an implementation to its interface as a single shared instance.
			builder.RegisterSingletone<MySqlObjectFindProvider, IDbObjectFindProvider>();
			builder.RegisterSingletone<MySqlSearchResultItemProvider, ISearchResultItemProvider>();
			builder.RegisterSingletone<DbObjectProvider, IDbObjectProvider>();
		}
	}
}

namespace Devart.SytaTor.SqlSearch.MySql
{
    /// <summary>
    /// Mutable holder with no validation; all three strings stay null until set.
    /// </summary>
    public class SearchObjectDescriberInfo
    {
        private string _query;
        private string _ownerType;
        private string _objectType;

        public string Query
        {
            get
            {
                return _query;
            }
            set
            {
                _query = value;
            }
        }

        public string OwnerType
        {
            get
            {
                return _ownerType;
            }
            set
            {
                _ownerType = value;
            }
        }

        public string ObjectType
        {
            get
            {
                return _objectType;
            }
            set
            {
                _objectType = value;
            }
        }

    }

    /// <summary>
    /// Values count up by one from Constraint = 0, so Table is 1, Udf is 11 and Index is 12; moving
    /// a member changes the number of each member after it.
    /// </summary>
    public enum SearchObjectType
    {
        //Constraint
        Constraint = 0,
        //Table
        Table,
        //View
        View,
        //TableViewIS
        TableViewIS,
        //Column
        Column,
        //Sequence
        Sequence,
        //Procedure
        Procedure,
        //Package
        Package,
        //Function
        Function,
        //Trigger
        Trigger,
        // Event
        Event,
        // UDF
        Udf,
        Index
    }
}
