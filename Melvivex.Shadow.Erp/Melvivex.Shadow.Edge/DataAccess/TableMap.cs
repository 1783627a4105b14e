namespace Melvivex.Shadow.Edge.DataAccess
{
    using System.Configuration;
    using System.Xml;
    using RalveVio.Core.CodeContracts;

    /// <summary>
    /// A mapping utility that renames a table or column so that it can be used against the Edge-specific table names within
    /// the given schema (not really renaming anything in the database, just having an internal map from here to there).
    /// </summary>
    public class TableMap
    {
        /// <summary>
        /// The table prefix string
        /// </summary>
        private static readonly string TablePrefixString = null;

        /// <summary>
        /// The table name map against other version names
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<string, string> TableNameMap;

        /// <summary>
        /// The table column map against other version names
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>> TableColumnMap;

        /// <summary>
        /// The original table name
        /// </summary>
        private readonly string _originalTableName;

        /// <summary>
        /// Initializes static members of the <see cref="TableMap" /> class.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static TableMap()
        {
            // The static constructor runs once per AppDomain, so changes to the prefix or to
            // tablemap.xml take effect only after a restart.
            var reader = new AppSettingsReader();

            try 
            {
                // AppSettingsReader throws InvalidOperationException when the key is missing, so
                // the absence of the setting is handled by the catch below.
                TablePrefixString = (string) reader.GetValue("Edge.TablePrefix", typeof (string));
            }
            catch (System.InvalidOperationException)
            {
                // With no configured prefix, table names get no prefix.
                TablePrefixString = string.Empty;
            }

            TableNameMap = new System.Collections.Generic.Dictionary<string, string>();
            TableColumnMap = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>>();

            // The dictionaries must exist before loading, because LoadTableMap adds to them.
            LoadTableMap();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TableMap" /> class.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        public TableMap(string tableName)
        {
            this._originalTableName = tableName;
        }

        /// <summary>
        /// Maps the table.
        /// </summary>
        /// <returns>Mapped table name</returns>
        public string MapTable()
        {
            // Lookups use the upper-cased name, because keys are upper-cased on load.
            string upperOriginalName = this._originalTableName.ToUpper();

            // A table without a rename keeps its original casing, not the upper-cased key.
            string newTableName = this._originalTableName;
            if (TableNameMap.ContainsKey(upperOriginalName))
            {
                newTableName = TableNameMap[upperOriginalName];
            }

            // The prefix is applied after renaming, so a "new-name" must not already include it.
            // For example, prefix "X_" and rename "CUST" give "X_CUST".
            return TablePrefixString + newTableName;
        }

        /// <summary>
        /// Maps the column.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <returns>Mapped column name</returns>
        /// <exception cref="PreconditionException">Given column name is null</exception>
        public string MapColumn(string columnName)
        {
            // A null column name raises PreconditionException.
            columnName.RequireNotNull("columnName");

            var upperOriginalName = this._originalTableName.ToUpper();
            var upperNewColumnName = columnName.ToUpper();

            // A table listed in the file without a matching column entry falls through and keeps
            // the original name.
            if (TableColumnMap.ContainsKey(upperOriginalName) && TableColumnMap[upperOriginalName].ContainsKey(upperNewColumnName))
            {
                return TableColumnMap[upperOriginalName][upperNewColumnName];
            }
            
            return columnName;
        }

        /// <summary>
        /// Loads the table map.
        /// </summary>
        private static void LoadTableMap()
        {
            XmlDocument tableMapXml;

            try
            {
                tableMapXml = new XmlDocument();
                // Clearing the resolver stops the loader from fetching external DTDs or entities.
                tableMapXml.XmlResolver = null;
                // The relative path is resolved against the process's current directory, not the
                // assembly's location.
                tableMapXml.Load("tablemap.xml");                     
            }
            catch (System.IO.FileNotFoundException)
            {
                // A missing file is not an error; it leaves every table and column with its
                // original name.
                return;
            }

            // The XPath matches table elements at any depth in the file.
            var tableNodes = tableMapXml.SelectNodes("//table");

            foreach (XmlNode tableNode in tableNodes)
            {
                if (tableNode.Attributes != null)
                {
                    // A table element without a "name" attribute causes a NullReferenceException
                    // here.
                    var upperTableName = tableNode.Attributes["name"].Value.ToUpper();

                    if (tableNode.Attributes["new-name"] != null)
                    {
                        // A second table entry with the same name makes Dictionary.Add throw,
                        // which fails the static constructor and leaves TableMap unusable.
                        TableNameMap.Add(upperTableName, tableNode.Attributes["new-name"].Value);
                    }

                    var columnMap = new System.Collections.Generic.Dictionary<string, string>();
                    // Every listed table gets a column dictionary, even one with no renames, so
                    // the same duplicate-name rule applies here.
                    TableColumnMap.Add(upperTableName, columnMap);

                    foreach (XmlNode columnNode in tableNode.ChildNodes)
                    {
                        // Text and comment nodes have null Attributes and are skipped, so only
                        // element children are read as columns.
                        if (columnNode.Attributes != null)
                        {
                            var upperColumnName = columnNode.Attributes["name"].Value.ToUpper();
                            if (columnNode.Attributes["new-name"] != null)
                            {
                                // Column renames are stored per table, so the same column name can
                                // map differently in different tables.
                                columnMap.Add(upperColumnName, columnNode.Attributes["new-name"].Value);
                            }
                        }
                    }
                }
            }
        }
    }
}
