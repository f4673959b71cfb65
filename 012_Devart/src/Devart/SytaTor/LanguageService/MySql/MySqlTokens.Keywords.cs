/*
 * Integer codes for the MySQL keywords, and a table pairing each keyword's uppercase text with its
 * code and TokenCategory flags. The codes are distinct, rise with the ordinal order of the
 * uppercase words, and the table lists the words in that same order. Every entry carries Keyword,
 * alone or combined with Statement, Type, System or NonReserved; BEGIN, for instance, carries
 * Keyword, Statement and NonReserved. A new keyword needs both a constant and an entry, since the
 * table is private and is read only inside MySqlTokens.
 */
namespace Devart.SytaTor.LanguageService.MySql
{
	public static partial class MySqlTokens
	{
		/// <summary>
		/// Codes run from 105 to 1753 in uneven steps of 2 to 11, so each pair of alphabetical
		/// neighbours leaves room for a new code that keeps the order.
		/// </summary>
		public const int Accessible = 105;
		public const int Add = 110;
		public const int All = 115;
		public const int Alter = 120;
		public const int Analyze = 125;
		public const int And = 130;
		public const int As = 135;
		public const int Asc = 140;
		public const int Asensitive = 145;
		public const int Auto_Increment = 150;
		public const int Before = 155;
		/// <summary>
		/// BEGIN is one of the words flagged both Statement and NonReserved, along with COMMIT, DO,
		/// EXECUTE, ROLLBACK, START and others.
		/// </summary>
		public const int Begin = 160;
		public const int Between = 166;
		/// <summary>
		/// BIGINT is the first word flagged Type; the flag also covers INT1 to INT8, FLOAT4,
		/// FLOAT8, MIDDLEINT and PRECISION.
		/// </summary>
		public const int Bigint = 172;
		public const int Binary = 178;
		public const int Binlog = 184;
		public const int Blob = 190;
		public const int Both = 196;
		public const int By = 202;
		public const int Cache = 208;
		public const int Call = 214;
		public const int Cascade = 220;
		public const int Case = 226;
		public const int Change = 232;
		/// <summary>
		/// Inside MySqlTokens the simple names Char, Convert, Decimal and Double mean these int
		/// constants and hide the System types of the same names, so code here uses the C# keywords
		/// char, decimal and double, or global::System.Convert.
		/// </summary>
		public const int Char = 239;
		public const int Character = 245;
		public const int Check = 251;
		public const int Checksum = 257;
		public const int Close = 263;
		public const int Collate = 269;
		public const int Column = 275;
		public const int Commit = 281;
		public const int Condition = 287;
		public const int Constraint = 293;
		public const int Continue = 299;
		public const int Convert = 305;
		public const int Create = 312;
		public const int Cross = 314;
		public const int Cube = 317;
		/// <summary>
		/// CUME_DIST is the first word flagged System; the flag covers the window functions and the
		/// CURRENT_, LOCALTIME and UTC_ date and time words.
		/// </summary>
		public const int Cume_Dist = 320;
		public const int Current_Date = 323;
		public const int Current_Time = 325;
		public const int Current_TimeStamp = 328;
		public const int Current_User = 331;
		public const int Cursor = 334;
		public const int Database = 336;
		public const int Databases = 339;
		public const int Day_Hour = 342;
		public const int Day_Microsecond = 345;
		public const int Day_Minute = 348;
		public const int Day_Second = 350;
		public const int Deallocate = 353;
		public const int Dec = 356;
		public const int Decimal = 359;
		public const int Declare = 361;
		public const int Default = 364;
		public const int Definer = 367;
		public const int Delayed = 370;
		public const int Delete = 373;
		public const int Dense_Rank = 377;
		public const int Desc = 381;
		public const int Describe = 385;
		public const int Deterministic = 390;
		public const int Distinct = 394;
		public const int Distinctrow = 398;
		public const int Div = 403;
		public const int Do = 407;
		public const int Double = 411;
		public const int Drop = 416;
		public const int Dual = 420;
		public const int Each = 424;
		public const int Else = 429;
		public const int Elseif = 433;
		public const int Empty = 437;
		public const int Enclosed = 442;
		public const int End = 446;
		public const int Escaped = 450;
		public const int Event = 454;
		public const int Except = 459;
		public const int Execute = 463;
		public const int Exists = 467;
		public const int Exit = 472;
		public const int Explain = 476;
		/// <summary>
		/// FALSE, like TRUE and NULL, carries only the Keyword flag in the table, like most
		/// entries.
		/// </summary>
		public const int False = 480;
		public const int Fetch = 485;
		public const int First_Value = 489;
		public const int Float = 493;
		public const int Float4 = 498;
		public const int Float8 = 502;
		public const int Flush = 506;
		public const int For = 511;
		public const int Force = 515;
		public const int Foreign = 519;
		public const int From = 524;
		public const int Fulltext = 528;
		public const int Function = 533;
		public const int Generated = 537;
		public const int Get = 542;
		public const int Grant = 546;
		public const int Group = 551;
		public const int Grouping = 556;
		public const int Groups = 560;
		public const int Handler = 565;
		public const int Having = 569;
		public const int Help = 574;
		public const int High_Priority = 579;
		public const int Hour_Microsecond = 583;
		public const int Hour_Minute = 588;
		public const int Hour_Second = 592;
		public const int If = 597;
		public const int Ignore = 602;
		public const int In = 607;
		public const int Index = 613;
		public const int Infile = 619;
		public const int Inner = 624;
		public const int Inout = 630;
		public const int Insensitive = 636;
		public const int Insert = 641;
		public const int Install = 647;
		public const int Int = 653;
		public const int Int1 = 658;
		public const int Int2 = 664;
		public const int Int3 = 670;
		public const int Int4 = 676;
		public const int Int8 = 681;
		public const int Integer = 687;
		public const int Intersect = 693;
		public const int Interval = 698;
		public const int Into = 704;
		public const int Io_After_Gtids = 710;
		public const int Io_Before_Gtids = 715;
		public const int Is = 721;
		public const int Iterate = 727;
		public const int Join = 732;
		public const int Json_Table = 738;
		public const int Key = 744;
		public const int Keys = 750;
		public const int Kill = 755;
		public const int Lag = 761;
		public const int Last_Value = 767;
		public const int Lateral = 772;
		public const int Lead = 778;
		public const int Leading = 784;
		public const int Leave = 789;
		public const int Left = 795;
		public const int Like = 801;
		public const int Limit = 807;
		public const int Linear = 810;
		public const int Lines = 813;
		public const int Load = 816;
		public const int Localtime = 819;
		public const int Localtimestamp = 822;
		public const int Lock = 825;
		public const int Long = 828;
		public const int Longblob = 831;
		public const int Longtext = 834;
		public const int Loop = 837;
		public const int Low_Priority = 840;
		public const int Master_Bind = 846;
		public const int Master_Ssl_Verify_Server_Cert = 853;
		public const int Match = 859;
		public const int Maxvalue = 866;
		public const int Mediumblob = 873;
		public const int Mediumint = 879;
		public const int Mediumtext = 886;
		public const int Middleint = 893;
		public const int Minute_Microsecond = 899;
		public const int Minute_Second = 906;
		public const int Mod = 912;
		public const int Modifies = 919;
		public const int Natural = 926;
		public const int Not = 932;
		/// <summary>
		/// Sits after NOT because _ sorts after T in ordinal order, and the codes follow that
		/// order, as with READ_WRITE after READS and ROW_NUMBER after ROWS.
		/// </summary>
		public const int No_Write_To_Binlog = 939;
		public const int Nth_Value = 946;
		public const int Ntile = 952;
		public const int Null = 959;
		public const int Numeric = 966;
		public const int Of = 972;
		public const int On = 979;
		public const int Open = 985;
		public const int Optimize = 992;
		public const int Optimizer_Costs = 999;
		public const int Option = 1005;
		public const int Optionally = 1012;
		public const int Or = 1019;
		public const int Order = 1025;
		public const int Out = 1032;
		public const int Outer = 1039;
		public const int Outfile = 1045;
		public const int Over = 1052;
		public const int Partition = 1058;
		public const int Percent_Rank = 1065;
		public const int Persistent = 1072;
		public const int Precision = 1078;
		public const int Prepare = 1085;
		public const int Primary = 1092;
		public const int Procedure = 1098;
		public const int Purge = 1105;
		public const int Range = 1112;
		public const int Rank = 1118;
		public const int Read = 1125;
		public const int Reads = 1131;
		public const int Read_Write = 1138;
		public const int Real = 1145;
		public const int Recursive = 1151;
		public const int References = 1158;
		public const int Regexp = 1165;
		public const int Release = 1171;
		public const int Rename = 1178;
		public const int Repair = 1185;
		public const int Repeat = 1191;
		public const int Replace = 1198;
		public const int Require = 1204;
		public const int Reset = 1211;
		public const int Resignal = 1218;
		public const int Restrict = 1224;
		public const int Return = 1231;
		public const int Revoke = 1238;
		public const int Right = 1244;
		public const int Rlike = 1251;
		public const int Rollback = 1258;
		public const int Row = 1264;
		public const int Rows = 1271;
		public const int Row_Number = 1277;
		public const int Savepoint = 1284;
		public const int Schema = 1291;
		public const int Schemas = 1297;
		public const int Second_Microsecond = 1304;
		public const int Select = 1311;
		public const int Sensitive = 1317;
		public const int Separator = 1324;
		public const int Set = 1331;
		public const int Show = 1341;
		public const int Shutdown = 1351;
		public const int Signal = 1361;
		public const int Smallint = 1371;
		public const int Spatial = 1381;
		public const int Specific = 1392;
		public const int Sql = 1402;
		public const int Sqlexception = 1412;
		public const int Sqlstate = 1422;
		public const int Sqlwarning = 1432;
		public const int Sql_Big_Result = 1443;
		public const int Sql_Calc_Found_Rows = 1453;
		public const int Sql_Small_Result = 1463;
		public const int Ssl = 1473;
		public const int Start = 1483;
		public const int Starting = 1494;
		public const int Stop = 1504;
		public const int Stored = 1514;
		public const int Straight_Join = 1524;
		/// <summary>
		/// The SYSTEM keyword, distinct from the TokenCategory.System flag; within this class the
		/// simple name System is this constant, so the System namespace is reached as
		/// global::System.
		/// </summary>
		public const int System = 1534;
		public const int Table = 1545;
		public const int Temporary = 1549;
		public const int Terminated = 1554;
		public const int Then = 1558;
		public const int Tinyblob = 1563;
		public const int Tinyint = 1568;
		public const int Tinytext = 1572;
		public const int To = 1577;
		public const int Trailing = 1581;
		public const int Transaction = 1586;
		public const int Transactional = 1591;
		public const int Trigger = 1595;
		public const int True = 1600;
		public const int Truncate = 1605;
		public const int Undo = 1609;
		public const int Uninstall = 1613;
		public const int Union = 1617;
		public const int Unique = 1621;
		public const int Unlock = 1625;
		public const int Unsigned = 1629;
		public const int Update = 1634;
		public const int Usage = 1637;
		public const int Use = 1641;
		public const int Using = 1645;
		public const int Utc_Date = 1649;
		public const int Utc_Time = 1653;
		public const int Utc_Timestamp = 1656;
		public const int Values = 1660;
		public const int Varbinary = 1664;
		public const int Varchar = 1668;
		public const int Varcharacter = 1672;
		public const int Varying = 1675;
		public const int View = 1679;
		public const int Virtual = 1683;
		public const int When = 1687;
		public const int Where = 1691;
		public const int While = 1697;
		public const int Window = 1704;
		public const int With = 1711;
		public const int Work = 1718;
		public const int Write = 1725;
		public const int Xa = 1732;
		public const int Xor = 1739;
		public const int Year_Month = 1746;
		/// <summary>
		/// The last and largest code; a word that sorts after ZEROFILL takes a higher value.
		/// </summary>
		public const int Zerofill = 1753;

		/// <summary>
		/// Every keyword the lexer knows, with its category; a word not listed here is an identifier. Only the reserved
		/// words and a few non-reserved words that start statements or that callers test are keywords.
		/// </summary>
		private static readonly TokenInfo[] keywords =
		{
			new TokenInfo("ACCESSIBLE", Accessible, TokenCategory.Keyword),
			new TokenInfo("ADD", Add, TokenCategory.Keyword),
			new TokenInfo("ALL", All, TokenCategory.Keyword),
			new TokenInfo("ALTER", Alter, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("ANALYZE", Analyze, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("AND", And, TokenCategory.Keyword),
			new TokenInfo("AS", As, TokenCategory.Keyword),
			new TokenInfo("ASC", Asc, TokenCategory.Keyword),
			new TokenInfo("ASENSITIVE", Asensitive, TokenCategory.Keyword),
			new TokenInfo("AUTO_INCREMENT", Auto_Increment, TokenCategory.Keyword | TokenCategory.NonReserved),
			new TokenInfo("BEFORE", Before, TokenCategory.Keyword),
			new TokenInfo("BEGIN", Begin, TokenCategory.Keyword | TokenCategory.Statement | TokenCategory.NonReserved),
			new TokenInfo("BETWEEN", Between, TokenCategory.Keyword),
			new TokenInfo("BIGINT", Bigint, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("BINARY", Binary, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("BINLOG", Binlog, TokenCategory.Keyword | TokenCategory.Statement | TokenCategory.NonReserved),
			new TokenInfo("BLOB", Blob, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("BOTH", Both, TokenCategory.Keyword),
			new TokenInfo("BY", By, TokenCategory.Keyword),
			new TokenInfo("CACHE", Cache, TokenCategory.Keyword | TokenCategory.Statement | TokenCategory.NonReserved),
			new TokenInfo("CALL", Call, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("CASCADE", Cascade, TokenCategory.Keyword),
			new TokenInfo("CASE", Case, TokenCategory.Keyword),
			new TokenInfo("CHANGE", Change, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("CHAR", Char, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("CHARACTER", Character, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("CHECK", Check, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("CHECKSUM", Checksum, TokenCategory.Keyword | TokenCategory.Statement | TokenCategory.NonReserved),
			new TokenInfo("CLOSE", Close, TokenCategory.Keyword | TokenCategory.NonReserved),
			new TokenInfo("COLLATE", Collate, TokenCategory.Keyword),
			new TokenInfo("COLUMN", Column, TokenCategory.Keyword),
			new TokenInfo("COMMIT", Commit, TokenCategory.Keyword | TokenCategory.Statement | TokenCategory.NonReserved),
			new TokenInfo("CONDITION", Condition, TokenCategory.Keyword),
			new TokenInfo("CONSTRAINT", Constraint, TokenCategory.Keyword),
			new TokenInfo("CONTINUE", Continue, TokenCategory.Keyword),
			new TokenInfo("CONVERT", Convert, TokenCategory.Keyword),
			new TokenInfo("CREATE", Create, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("CROSS", Cross, TokenCategory.Keyword),
			new TokenInfo("CUBE", Cube, TokenCategory.Keyword),
			new TokenInfo("CUME_DIST", Cume_Dist, TokenCategory.Keyword | TokenCategory.System),
			new TokenInfo("CURRENT_DATE", Current_Date, TokenCategory.Keyword | TokenCategory.System),
			new TokenInfo("CURRENT_TIME", Current_Time, TokenCategory.Keyword | TokenCategory.System),
			new TokenInfo("CURRENT_TIMESTAMP", Current_TimeStamp, TokenCategory.Keyword | TokenCategory.System),
			new TokenInfo("CURRENT_USER", Current_User, TokenCategory.Keyword | TokenCategory.System),
			new TokenInfo("CURSOR", Cursor, TokenCategory.Keyword),
			new TokenInfo("DATABASE", Database, TokenCategory.Keyword),
			new TokenInfo("DATABASES", Databases, TokenCategory.Keyword),
			new TokenInfo("DAY_HOUR", Day_Hour, TokenCategory.Keyword),
			new TokenInfo("DAY_MICROSECOND", Day_Microsecond, TokenCategory.Keyword),
			new TokenInfo("DAY_MINUTE", Day_Minute, TokenCategory.Keyword),
			new TokenInfo("DAY_SECOND", Day_Second, TokenCategory.Keyword),
			new TokenInfo("DEALLOCATE", Deallocate, TokenCategory.Keyword | TokenCategory.Statement | TokenCategory.NonReserved),
			new TokenInfo("DEC", Dec, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("DECIMAL", Decimal, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("DECLARE", Declare, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("DEFAULT", Default, TokenCategory.Keyword),
			new TokenInfo("DEFINER", Definer, TokenCategory.Keyword | TokenCategory.NonReserved),
			new TokenInfo("DELAYED", Delayed, TokenCategory.Keyword),
			new TokenInfo("DELETE", Delete, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("DENSE_RANK", Dense_Rank, TokenCategory.Keyword | TokenCategory.System),
			new TokenInfo("DESC", Desc, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("DESCRIBE", Describe, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("DETERMINISTIC", Deterministic, TokenCategory.Keyword),
			new TokenInfo("DISTINCT", Distinct, TokenCategory.Keyword),
			new TokenInfo("DISTINCTROW", Distinctrow, TokenCategory.Keyword),
			new TokenInfo("DIV", Div, TokenCategory.Keyword),
			new TokenInfo("DO", Do, TokenCategory.Keyword | TokenCategory.Statement | TokenCategory.NonReserved),
			new TokenInfo("DOUBLE", Double, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("DROP", Drop, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("DUAL", Dual, TokenCategory.Keyword),
			new TokenInfo("EACH", Each, TokenCategory.Keyword),
			new TokenInfo("ELSE", Else, TokenCategory.Keyword),
			new TokenInfo("ELSEIF", Elseif, TokenCategory.Keyword),
			new TokenInfo("EMPTY", Empty, TokenCategory.Keyword),
			new TokenInfo("ENCLOSED", Enclosed, TokenCategory.Keyword),
			new TokenInfo("END", End, TokenCategory.Keyword | TokenCategory.NonReserved),
			new TokenInfo("ESCAPED", Escaped, TokenCategory.Keyword),
			new TokenInfo("EVENT", Event, TokenCategory.Keyword | TokenCategory.NonReserved),
			new TokenInfo("EXCEPT", Except, TokenCategory.Keyword),
			new TokenInfo("EXECUTE", Execute, TokenCategory.Keyword | TokenCategory.Statement | TokenCategory.NonReserved),
			new TokenInfo("EXISTS", Exists, TokenCategory.Keyword),
			new TokenInfo("EXIT", Exit, TokenCategory.Keyword),
			new TokenInfo("EXPLAIN", Explain, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("FALSE", False, TokenCategory.Keyword),
			new TokenInfo("FETCH", Fetch, TokenCategory.Keyword),
			new TokenInfo("FIRST_VALUE", First_Value, TokenCategory.Keyword | TokenCategory.System),
			new TokenInfo("FLOAT", Float, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("FLOAT4", Float4, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("FLOAT8", Float8, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("FLUSH", Flush, TokenCategory.Keyword | TokenCategory.Statement | TokenCategory.NonReserved),
			new TokenInfo("FOR", For, TokenCategory.Keyword),
			new TokenInfo("FORCE", Force, TokenCategory.Keyword),
			new TokenInfo("FOREIGN", Foreign, TokenCategory.Keyword),
			new TokenInfo("FROM", From, TokenCategory.Keyword),
			new TokenInfo("FULLTEXT", Fulltext, TokenCategory.Keyword),
			new TokenInfo("FUNCTION", Function, TokenCategory.Keyword),
			new TokenInfo("GENERATED", Generated, TokenCategory.Keyword),
			new TokenInfo("GET", Get, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("GRANT", Grant, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("GROUP", Group, TokenCategory.Keyword),
			new TokenInfo("GROUPING", Grouping, TokenCategory.Keyword),
			new TokenInfo("GROUPS", Groups, TokenCategory.Keyword),
			new TokenInfo("HANDLER", Handler, TokenCategory.Keyword | TokenCategory.Statement | TokenCategory.NonReserved),
			new TokenInfo("HAVING", Having, TokenCategory.Keyword),
			new TokenInfo("HELP", Help, TokenCategory.Keyword | TokenCategory.Statement | TokenCategory.NonReserved),
			new TokenInfo("HIGH_PRIORITY", High_Priority, TokenCategory.Keyword),
			new TokenInfo("HOUR_MICROSECOND", Hour_Microsecond, TokenCategory.Keyword),
			new TokenInfo("HOUR_MINUTE", Hour_Minute, TokenCategory.Keyword),
			new TokenInfo("HOUR_SECOND", Hour_Second, TokenCategory.Keyword),
			new TokenInfo("IF", If, TokenCategory.Keyword),
			new TokenInfo("IGNORE", Ignore, TokenCategory.Keyword),
			new TokenInfo("IN", In, TokenCategory.Keyword),
			new TokenInfo("INDEX", Index, TokenCategory.Keyword),
			new TokenInfo("INFILE", Infile, TokenCategory.Keyword),
			new TokenInfo("INNER", Inner, TokenCategory.Keyword),
			new TokenInfo("INOUT", Inout, TokenCategory.Keyword),
			new TokenInfo("INSENSITIVE", Insensitive, TokenCategory.Keyword),
			new TokenInfo("INSERT", Insert, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("INSTALL", Install, TokenCategory.Keyword | TokenCategory.Statement | TokenCategory.NonReserved),
			new TokenInfo("INT", Int, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("INT1", Int1, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("INT2", Int2, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("INT3", Int3, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("INT4", Int4, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("INT8", Int8, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("INTEGER", Integer, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("INTERSECT", Intersect, TokenCategory.Keyword),
			new TokenInfo("INTERVAL", Interval, TokenCategory.Keyword),
			new TokenInfo("INTO", Into, TokenCategory.Keyword),
			new TokenInfo("IO_AFTER_GTIDS", Io_After_Gtids, TokenCategory.Keyword),
			new TokenInfo("IO_BEFORE_GTIDS", Io_Before_Gtids, TokenCategory.Keyword),
			new TokenInfo("IS", Is, TokenCategory.Keyword),
			new TokenInfo("ITERATE", Iterate, TokenCategory.Keyword),
			new TokenInfo("JOIN", Join, TokenCategory.Keyword),
			new TokenInfo("JSON_TABLE", Json_Table, TokenCategory.Keyword),
			new TokenInfo("KEY", Key, TokenCategory.Keyword),
			new TokenInfo("KEYS", Keys, TokenCategory.Keyword),
			new TokenInfo("KILL", Kill, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("LAG", Lag, TokenCategory.Keyword | TokenCategory.System),
			new TokenInfo("LAST_VALUE", Last_Value, TokenCategory.Keyword | TokenCategory.System),
			new TokenInfo("LATERAL", Lateral, TokenCategory.Keyword),
			new TokenInfo("LEAD", Lead, TokenCategory.Keyword | TokenCategory.System),
			new TokenInfo("LEADING", Leading, TokenCategory.Keyword),
			new TokenInfo("LEAVE", Leave, TokenCategory.Keyword),
			new TokenInfo("LEFT", Left, TokenCategory.Keyword),
			new TokenInfo("LIKE", Like, TokenCategory.Keyword),
			new TokenInfo("LIMIT", Limit, TokenCategory.Keyword),
			new TokenInfo("LINEAR", Linear, TokenCategory.Keyword),
			new TokenInfo("LINES", Lines, TokenCategory.Keyword),
			new TokenInfo("LOAD", Load, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("LOCALTIME", Localtime, TokenCategory.Keyword | TokenCategory.System),
			new TokenInfo("LOCALTIMESTAMP", Localtimestamp, TokenCategory.Keyword | TokenCategory.System),
			new TokenInfo("LOCK", Lock, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("LONG", Long, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("LONGBLOB", Longblob, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("LONGTEXT", Longtext, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("LOOP", Loop, TokenCategory.Keyword),
			new TokenInfo("LOW_PRIORITY", Low_Priority, TokenCategory.Keyword),
			new TokenInfo("MASTER_BIND", Master_Bind, TokenCategory.Keyword),
			new TokenInfo("MASTER_SSL_VERIFY_SERVER_CERT", Master_Ssl_Verify_Server_Cert, TokenCategory.Keyword),
			new TokenInfo("MATCH", Match, TokenCategory.Keyword),
			new TokenInfo("MAXVALUE", Maxvalue, TokenCategory.Keyword),
			new TokenInfo("MEDIUMBLOB", Mediumblob, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("MEDIUMINT", Mediumint, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("MEDIUMTEXT", Mediumtext, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("MIDDLEINT", Middleint, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("MINUTE_MICROSECOND", Minute_Microsecond, TokenCategory.Keyword),
			new TokenInfo("MINUTE_SECOND", Minute_Second, TokenCategory.Keyword),
			new TokenInfo("MOD", Mod, TokenCategory.Keyword),
			new TokenInfo("MODIFIES", Modifies, TokenCategory.Keyword),
			new TokenInfo("NATURAL", Natural, TokenCategory.Keyword),
			new TokenInfo("NOT", Not, TokenCategory.Keyword),
			new TokenInfo("NO_WRITE_TO_BINLOG", No_Write_To_Binlog, TokenCategory.Keyword),
			new TokenInfo("NTH_VALUE", Nth_Value, TokenCategory.Keyword | TokenCategory.System),
			new TokenInfo("NTILE", Ntile, TokenCategory.Keyword | TokenCategory.System),
			new TokenInfo("NULL", Null, TokenCategory.Keyword),
			new TokenInfo("NUMERIC", Numeric, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("OF", Of, TokenCategory.Keyword),
			new TokenInfo("ON", On, TokenCategory.Keyword),
			new TokenInfo("OPEN", Open, TokenCategory.Keyword | TokenCategory.NonReserved),
			new TokenInfo("OPTIMIZE", Optimize, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("OPTIMIZER_COSTS", Optimizer_Costs, TokenCategory.Keyword),
			new TokenInfo("OPTION", Option, TokenCategory.Keyword),
			new TokenInfo("OPTIONALLY", Optionally, TokenCategory.Keyword),
			new TokenInfo("OR", Or, TokenCategory.Keyword),
			new TokenInfo("ORDER", Order, TokenCategory.Keyword),
			new TokenInfo("OUT", Out, TokenCategory.Keyword),
			new TokenInfo("OUTER", Outer, TokenCategory.Keyword),
			new TokenInfo("OUTFILE", Outfile, TokenCategory.Keyword),
			new TokenInfo("OVER", Over, TokenCategory.Keyword),
			new TokenInfo("PARTITION", Partition, TokenCategory.Keyword),
			new TokenInfo("PERCENT_RANK", Percent_Rank, TokenCategory.Keyword | TokenCategory.System),
			new TokenInfo("PERSISTENT", Persistent, TokenCategory.Keyword | TokenCategory.NonReserved),
			new TokenInfo("PRECISION", Precision, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("PREPARE", Prepare, TokenCategory.Keyword | TokenCategory.Statement | TokenCategory.NonReserved),
			new TokenInfo("PRIMARY", Primary, TokenCategory.Keyword),
			new TokenInfo("PROCEDURE", Procedure, TokenCategory.Keyword),
			new TokenInfo("PURGE", Purge, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("RANGE", Range, TokenCategory.Keyword),
			new TokenInfo("RANK", Rank, TokenCategory.Keyword | TokenCategory.System),
			new TokenInfo("READ", Read, TokenCategory.Keyword),
			new TokenInfo("READS", Reads, TokenCategory.Keyword),
			new TokenInfo("READ_WRITE", Read_Write, TokenCategory.Keyword),
			new TokenInfo("REAL", Real, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("RECURSIVE", Recursive, TokenCategory.Keyword),
			new TokenInfo("REFERENCES", References, TokenCategory.Keyword),
			new TokenInfo("REGEXP", Regexp, TokenCategory.Keyword),
			new TokenInfo("RELEASE", Release, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("RENAME", Rename, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("REPAIR", Repair, TokenCategory.Keyword | TokenCategory.Statement | TokenCategory.NonReserved),
			new TokenInfo("REPEAT", Repeat, TokenCategory.Keyword),
			new TokenInfo("REPLACE", Replace, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("REQUIRE", Require, TokenCategory.Keyword),
			new TokenInfo("RESET", Reset, TokenCategory.Keyword | TokenCategory.Statement | TokenCategory.NonReserved),
			new TokenInfo("RESIGNAL", Resignal, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("RESTRICT", Restrict, TokenCategory.Keyword),
			new TokenInfo("RETURN", Return, TokenCategory.Keyword),
			new TokenInfo("REVOKE", Revoke, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("RIGHT", Right, TokenCategory.Keyword),
			new TokenInfo("RLIKE", Rlike, TokenCategory.Keyword),
			new TokenInfo("ROLLBACK", Rollback, TokenCategory.Keyword | TokenCategory.Statement | TokenCategory.NonReserved),
			new TokenInfo("ROW", Row, TokenCategory.Keyword),
			new TokenInfo("ROWS", Rows, TokenCategory.Keyword),
			new TokenInfo("ROW_NUMBER", Row_Number, TokenCategory.Keyword | TokenCategory.System),
			new TokenInfo("SAVEPOINT", Savepoint, TokenCategory.Keyword | TokenCategory.Statement | TokenCategory.NonReserved),
			new TokenInfo("SCHEMA", Schema, TokenCategory.Keyword),
			new TokenInfo("SCHEMAS", Schemas, TokenCategory.Keyword),
			new TokenInfo("SECOND_MICROSECOND", Second_Microsecond, TokenCategory.Keyword),
			new TokenInfo("SELECT", Select, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("SENSITIVE", Sensitive, TokenCategory.Keyword),
			new TokenInfo("SEPARATOR", Separator, TokenCategory.Keyword),
			new TokenInfo("SET", Set, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("SHOW", Show, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("SHUTDOWN", Shutdown, TokenCategory.Keyword | TokenCategory.Statement | TokenCategory.NonReserved),
			new TokenInfo("SIGNAL", Signal, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("SMALLINT", Smallint, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("SPATIAL", Spatial, TokenCategory.Keyword),
			new TokenInfo("SPECIFIC", Specific, TokenCategory.Keyword),
			new TokenInfo("SQL", Sql, TokenCategory.Keyword),
			new TokenInfo("SQLEXCEPTION", Sqlexception, TokenCategory.Keyword),
			new TokenInfo("SQLSTATE", Sqlstate, TokenCategory.Keyword),
			new TokenInfo("SQLWARNING", Sqlwarning, TokenCategory.Keyword),
			new TokenInfo("SQL_BIG_RESULT", Sql_Big_Result, TokenCategory.Keyword),
			new TokenInfo("SQL_CALC_FOUND_ROWS", Sql_Calc_Found_Rows, TokenCategory.Keyword),
			new TokenInfo("SQL_SMALL_RESULT", Sql_Small_Result, TokenCategory.Keyword),
			new TokenInfo("SSL", Ssl, TokenCategory.Keyword),
			new TokenInfo("START", Start, TokenCategory.Keyword | TokenCategory.Statement | TokenCategory.NonReserved),
			new TokenInfo("STARTING", Starting, TokenCategory.Keyword),
			new TokenInfo("STOP", Stop, TokenCategory.Keyword | TokenCategory.Statement | TokenCategory.NonReserved),
			new TokenInfo("STORED", Stored, TokenCategory.Keyword),
			new TokenInfo("STRAIGHT_JOIN", Straight_Join, TokenCategory.Keyword),
			new TokenInfo("SYSTEM", System, TokenCategory.Keyword),
			new TokenInfo("TABLE", Table, TokenCategory.Keyword),
			new TokenInfo("TEMPORARY", Temporary, TokenCategory.Keyword | TokenCategory.NonReserved),
			new TokenInfo("TERMINATED", Terminated, TokenCategory.Keyword),
			new TokenInfo("THEN", Then, TokenCategory.Keyword),
			new TokenInfo("TINYBLOB", Tinyblob, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("TINYINT", Tinyint, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("TINYTEXT", Tinytext, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("TO", To, TokenCategory.Keyword),
			new TokenInfo("TRAILING", Trailing, TokenCategory.Keyword),
			new TokenInfo("TRANSACTION", Transaction, TokenCategory.Keyword | TokenCategory.NonReserved),
			new TokenInfo("TRANSACTIONAL", Transactional, TokenCategory.Keyword | TokenCategory.NonReserved),
			new TokenInfo("TRIGGER", Trigger, TokenCategory.Keyword),
			new TokenInfo("TRUE", True, TokenCategory.Keyword),
			new TokenInfo("TRUNCATE", Truncate, TokenCategory.Keyword | TokenCategory.Statement | TokenCategory.NonReserved),
			new TokenInfo("UNDO", Undo, TokenCategory.Keyword),
			new TokenInfo("UNINSTALL", Uninstall, TokenCategory.Keyword | TokenCategory.Statement | TokenCategory.NonReserved),
			new TokenInfo("UNION", Union, TokenCategory.Keyword),
			new TokenInfo("UNIQUE", Unique, TokenCategory.Keyword),
			new TokenInfo("UNLOCK", Unlock, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("UNSIGNED", Unsigned, TokenCategory.Keyword),
			new TokenInfo("UPDATE", Update, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("USAGE", Usage, TokenCategory.Keyword),
			new TokenInfo("USE", Use, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("USING", Using, TokenCategory.Keyword),
			new TokenInfo("UTC_DATE", Utc_Date, TokenCategory.Keyword | TokenCategory.System),
			new TokenInfo("UTC_TIME", Utc_Time, TokenCategory.Keyword | TokenCategory.System),
			new TokenInfo("UTC_TIMESTAMP", Utc_Timestamp, TokenCategory.Keyword | TokenCategory.System),
			new TokenInfo("VALUES", Values, TokenCategory.Keyword),
			new TokenInfo("VARBINARY", Varbinary, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("VARCHAR", Varchar, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("VARCHARACTER", Varcharacter, TokenCategory.Keyword | TokenCategory.Type),
			new TokenInfo("VARYING", Varying, TokenCategory.Keyword),
			new TokenInfo("VIEW", View, TokenCategory.Keyword | TokenCategory.NonReserved),
			new TokenInfo("VIRTUAL", Virtual, TokenCategory.Keyword),
			new TokenInfo("WHEN", When, TokenCategory.Keyword),
			new TokenInfo("WHERE", Where, TokenCategory.Keyword),
			new TokenInfo("WHILE", While, TokenCategory.Keyword),
			new TokenInfo("WINDOW", Window, TokenCategory.Keyword),
			new TokenInfo("WITH", With, TokenCategory.Keyword | TokenCategory.Statement),
			new TokenInfo("WORK", Work, TokenCategory.Keyword | TokenCategory.NonReserved),
			new TokenInfo("WRITE", Write, TokenCategory.Keyword),
			new TokenInfo("XA", Xa, TokenCategory.Keyword | TokenCategory.Statement | TokenCategory.NonReserved),
			new TokenInfo("XOR", Xor, TokenCategory.Keyword),
			new TokenInfo("YEAR_MONTH", Year_Month, TokenCategory.Keyword),
			new TokenInfo("ZEROFILL", Zerofill, TokenCategory.Keyword),
		};
	}
}
