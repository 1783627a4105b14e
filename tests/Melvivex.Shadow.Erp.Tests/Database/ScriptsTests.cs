/*
 * Checks that the GP assembly's embedded SQL scripts agree with its code and its mappings. The
 * method bodies in the assembly are scanned for MELVIVEX procedure names and for names passed to
 * GetNamedQuery. Each name must have a CREATE PROCEDURE in some script version, and each named
 * query must exec that procedure with its input parameters in order. Every MELVIVEX ClassMap table
 * must be created with its mapped columns. The batch splitter must leave no GO lines and keep each
 * CREATE VIEW or PROCEDURE at the head of its own batch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text.RegularExpressions;
using FluentNHibernate;
using FluentNHibernate.Mapping;
using FluentNHibernate.MappingModel.Identity;
using Melvivex.ContextData;
using Melvivex.Shadow.Adapter.Shared.SqlService;
using Melvivex.Shadow.Dynamics.Repositories;
using Melvivex.Shadow.Dynamics.VpGPSyncDbUpdate;
using Xunit;

namespace Melvivex.Shadow.Erp.Tests.Database
{
    /// <summary>
    /// The MELVIVEX objects the agent calls against what its embedded scripts create and its
    /// session factory maps.
    /// </summary>
    public class ScriptsTests
    {
        private static readonly Assembly Erp = typeof(SqlGPRepository).Assembly;
        private static readonly GPSqlQueryProvider GpScripts = new GPSqlQueryProvider(new GPConnectionContextData { User = "sa" });

        /// <summary>
        /// Joins every script file of versions 1 to CurrentScriptVersion, in version order, from
        /// the assembly's manifest resources, so a search finds an object whichever version created
        /// it.
        /// </summary>
        private static string AllGpScripts =>
            string.Join("\n", Enumerable.Range(1, GpScripts.CurrentScriptVersion)
                .SelectMany(v => GpScripts.GetDatabaseScriptFileNames(v))
                .Select(name => new StreamReader(Erp.GetManifestResourceStream(name)).ReadToEnd()));

        private static List<string> ProcedureParameters(string script, string procedure)
        {
            // The header runs up to the first newline directly followed by AS, so AS must start a
            // line. When a procedure is created more than once, the first match, the earliest
            // script, is used.
            var header = Regex.Match(script, @"CREATE PROCEDURE \[MELVIVEX\]\.\[" + procedure + @"\](.*?)\nAS\b", RegexOptions.Singleline);
            Assert.True(header.Success, "No script creates MELVIVEX." + procedure);
            return Regex.Matches(header.Groups[1].Value, @"@(\w+)\s+[\w()]+(\s*=\s*\w+)?(\s+OUTPUT)?")
                .Cast<Match>().Where(m => !m.Groups[3].Success).Select(m => m.Groups[1].Value).ToList();
        }

        [Fact]
        public void Every_procedure_and_named_query_the_code_calls_is_created_by_a_script_and_mapped()
        {
            // The scan finds literal names; the StoredProcedureNames tables add the names the code
            // picks by entity type.
            var called = new HashSet<string>(CalledProcedureNames());
            foreach (var table in new IDictionary[]
                     {
                         StoredProcedureNames.GettersByType, StoredProcedureNames.UpdatersByType, StoredProcedureNames.ValidatorsByType,
                         StoredProcedureNames.FilterSettingQueryByType, StoredProcedureNames.GetCountPollProceduresByType
                     })
            {
                called.UnionWith(table.Values.Cast<string>());
            }
            // Two known names must be present, so a scan that finds nothing cannot pass by
            // checking an empty set.
            Assert.Contains("GetSyncRequests", called);
            Assert.Contains("UpsertEntityEmail", called);

            // As NHibernateHelper's session factories take the hbm mappings: every .hbm.xml resource.
            var configuration = new NHibernate.Cfg.Configuration();
            configuration.SetProperty(NHibernate.Cfg.Environment.Dialect, typeof(NHibernate.Dialect.MsSql2008Dialect).AssemblyQualifiedName);
            configuration.AddAssembly(Erp);
            // BuildMappings reads the hbm mappings, including their named SQL queries, without
            // opening a database connection.
            configuration.BuildMappings();

            var scripts = AllGpScripts;
            foreach (var name in called)
            {
                // Parameters are read for every name first, so a missing CREATE PROCEDURE fails
                // even for names not used as named queries.
                var parameters = ProcedureParameters(scripts, name);
                if (!NamedQueryCalled(name)) continue;
                Assert.True(configuration.NamedSQLQueries.ContainsKey(name), "No named query " + name);
                var query = configuration.NamedSQLQueries[name].QueryString;
                Assert.StartsWith("exec [MELVIVEX].[" + name + "]", query);
                // The query's :name placeholders must list the procedure's input parameters in the
                // same order; exec with :Id, :Name matches "@Id int, @Name nvarchar(50)".
                Assert.Equal(parameters, Regex.Matches(query, @":(\w+)").Cast<Match>().Select(m => m.Groups[1].Value).ToList());
            }
        }

        [Fact]
        public void Every_table_the_maps_name_is_created_with_its_mapped_columns()
        {
            var scripts = AllGpScripts;
            // Result shapes of procedures, read through the named queries rather than as tables.
            var resultShapes = new[] { "FilteredEntityLastModifiedInGP", "SyncResultMetadata", "SyncResultWithDexterityRowIdInfo" };
            // Only direct subclasses of ClassMap<T> are taken; a map that derives from another map
            // is not checked.
            var maps = LoadableTypes().Where(t => !t.IsAbstract && t.BaseType != null && t.BaseType.IsGenericType
                                                  && t.BaseType.GetGenericTypeDefinition() == typeof(ClassMap<>));
            var checkedTables = 0;
            foreach (var map in maps)
            {
                var mapping = ((IMappingProvider)Activator.CreateInstance(map)).GetClassMapping();
                // Table names may carry backticks for quoting, so they are trimmed before being
                // compared and searched.
                if (mapping.Schema != "MELVIVEX" || resultShapes.Contains(mapping.TableName.Trim('`'))) continue;
                var table = mapping.TableName.Trim('`');
                // The column list ends at the first line that begins with ')', so the closing
                // parenthesis must start a line in the script.
                var create = Regex.Match(scripts, @"CREATE TABLE \[MELVIVEX\]\.\[" + table + @"\] \((.*?)\n\)", RegexOptions.Singleline);
                Assert.True(create.Success, "No script creates MELVIVEX." + table);
                // Columns are lines that begin with whitespace and then a bracketed name, compared
                // without case; constraint lines that do not start with a bracket are ignored.
                var columns = new HashSet<string>(Regex.Matches(create.Groups[1].Value, @"^\s+\[(\w+)\]", RegexOptions.Multiline)
                    .Cast<Match>().Select(m => m.Groups[1].Value), StringComparer.OrdinalIgnoreCase);
                // A composite id contributes only its key property columns; OfType skips key
                // references.
                var id = mapping.Id is IdMapping single
                    ? single.Columns
                    : ((CompositeIdMapping)mapping.Id).Keys.OfType<KeyPropertyMapping>().SelectMany(k => k.Columns);
                var mapped = mapping.Properties.SelectMany(p => p.Columns).Concat(id).Select(c => c.Name);
                foreach (var column in mapped)
                {
                    Assert.True(columns.Contains(column), $"MELVIVEX.{table} has no column {column}");
                }
                checkedTables++;
            }
            // At least 20 tables must pass the filters above, so the test fails if the schema or
            // name checks end up skipping most maps.
            Assert.True(checkedTables >= 20);
        }

        [Fact]
        public void SqlBatchSplitter_splits_the_real_scripts_into_batches_SQL_Server_takes()
        {
            var shared = new SharedSqlQueryProvider(new SqlBatchSplitter(), new GPConnectionContextData { User = "sa" });
            // The schema and role queries together must split into exactly three batches, the
            // first beginning with its leading comment.
            var batches = shared.CreateVPSchemaQueries.Concat(shared.CreateVPRoleQueries).ToList();
            Assert.Equal(3, batches.Count);
            Assert.StartsWith("-- The schema", batches[0]);

            var versionOne = GpScripts.GetDatabaseScriptFileNames(1);
            // Version 1 must be these five resources, in this order, after the resource namespace
            // prefix is removed.
            Assert.Equal(new[] { "_1.1_Tables.sql", "_1.2_SourceViews.sql", "_1.3_OutboundProcedures.sql", "_1.4_SyncProcedures.sql", "_1.5_InboundProcedures.sql" },
                         versionOne.Select(n => n.Substring("Melvivex.Shadow.Dynamics.VpGPSyncDbUpdate.Scripts.".Length)));
            batches.AddRange(GpScripts.CreateVPDatabaseObjects(versionOne.Concat(GpScripts.GetDatabaseScriptFileNames(2))));

            foreach (var batch in batches)
            {
                Assert.DoesNotMatch(new Regex(@"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase), batch);
                // CREATE VIEW and CREATE PROCEDURE must be the first statement of their batch.
                var statements = Regex.Replace(batch, @"^\s*--.*$", "", RegexOptions.Multiline).Trim();
                var creates = Regex.Matches(statements, @"^CREATE (VIEW|PROCEDURE) ", RegexOptions.Multiline).Count;
                // For example, a batch holding "CREATE VIEW a ... CREATE PROCEDURE b" has two
                // creates and fails, as does a batch that declares anything before its only CREATE
                // VIEW.
                Assert.True(creates == 0 || (creates == 1 && Regex.IsMatch(statements, @"^CREATE (VIEW|PROCEDURE) ")), batch);
            }
            var objects = string.Join("\n", batches);
            // The number of CREATE TABLE, VIEW or PROCEDURE lines across all batches must equal
            // the number of batches whose first statement is a CREATE, so two tables sharing a
            // batch fail.
            Assert.Equal(Regex.Matches(objects, @"^CREATE (TABLE|VIEW|PROCEDURE) ", RegexOptions.Multiline).Count,
                         batches.Count(b => Regex.IsMatch(Regex.Replace(b, @"^\s*--.*$", "", RegexOptions.Multiline).Trim(), @"^CREATE ")));
        }

        /// <summary>
        /// When some types cannot load, the types that did load are taken from the exception, so
        /// one missing dependency does not end the scan.
        /// </summary>
        private static IEnumerable<Type> LoadableTypes()
        {
            try
            {
                return Erp.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        /// <summary>
        /// Two-byte opcodes, keyed by the low byte of their value, which is the byte that follows
        /// the 0xFE lead byte.
        /// </summary>
        private static readonly Dictionary<int, OpCode> TwoByteOpCodes = typeof(OpCodes).GetFields()
            .Select(f => (OpCode)f.GetValue(null)).Where(o => o.Size == 2).ToDictionary(o => o.Value & 0xFF);

        /// <summary>
        /// Filled as a side effect of CalledProcedureNames, so it is complete only after that scan
        /// has run.
        /// </summary>
        private static readonly HashSet<string> NamedQueryNames = new HashSet<string>();

        /// <summary>
        /// A name is checked as a named query when the scan saw it passed to GetNamedQuery, or when
        /// it is not one of the two listed names; those two get only the CREATE PROCEDURE check
        /// unless GetNamedQuery uses them.
        /// </summary>
        private static bool NamedQueryCalled(string name) =>
            NamedQueryNames.Contains(name) || !new[] { "UpsertEntityEmail", "UpsertPayableAdditionalNotes" }.Contains(name);

        /// <summary>
        /// The literal names the code passes to ISession.GetNamedQuery and the MELVIVEX procedures it
        /// runs by command text, read from the method bodies of the assembly.
        /// </summary>
        private static IEnumerable<string> CalledProcedureNames()
        {
            // One-byte opcodes keyed by their byte value, so each instruction's opcode is one
            // lookup.
            var opCodes = typeof(OpCodes).GetFields().Select(f => (OpCode)f.GetValue(null))
                .Where(o => o.Size == 1).ToDictionary(o => (byte)o.Value);
            var found = new List<string>();
            // The GP adapter's data access: repositories, processors and response handlers.
            foreach (var type in LoadableTypes().Where(t => t.Namespace != null && t.Namespace.StartsWith("Melvivex.Shadow.Dynamics")))
            {
                MethodInfo[] methods;
                // Types that need WPF, which does not load here, are skipped: none runs SQL.
                try { methods = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly); }
                catch (FileNotFoundException) { continue; }
                foreach (var method in methods)
                {
                    byte[] il;
                    // An abstract or extern method has no body and yields null; a body whose types
                    // need an unloadable assembly is skipped.
                    try { il = method.GetMethodBody()?.GetILAsByteArray(); } catch (FileNotFoundException) { continue; }
                    if (il == null) continue;
                    string lastString = null;
                    // Walks the instruction bytes: read the opcode, note a string literal or a
                    // call, then step over the operand.
                    for (var i = 0; i < il.Length;)
                    {
                        OpCode op;
                        // A 0xFE lead byte marks a two-byte opcode; its second byte keys
                        // TwoByteOpCodes.
                        if (il[i] == 0xFE) { op = TwoByteOpCodes[il[i + 1]]; i += 2; }
                        else { op = opCodes[il[i]]; i += 1; }
                        // Only 4-byte operands are read as a token, which is what ldstr, call and
                        // callvirt carry; other operands give 0.
                        var token = OperandSize(op, il, i) == 4 ? BitConverter.ToInt32(il, i) : 0;
                        // A string is remembered for exactly one instruction, so ldstr "X"
                        // directly followed by a call to GetNamedQuery counts, while any
                        // instruction in between drops it.
                        var pending = lastString;
                        lastString = null;
                        if (op == OpCodes.Ldstr)
                        {
                            lastString = Erp.ManifestModule.ResolveString(token);
                            // Only a literal that is exactly a MELVIVEX-qualified name counts,
                            // with brackets optional; "[MELVIVEX].[GetSyncRequests]" yields
                            // GetSyncRequests.
                            var command = Regex.Match(lastString, @"^\[?MELVIVEX\]?\.\[?(\w+)\]?$");
                            if (command.Success) found.Add(command.Groups[1].Value);
                        }
                        else if ((op == OpCodes.Callvirt || op == OpCodes.Call) && pending != null && CalledName(method, type, token) == "GetNamedQuery")
                        {
                            found.Add(pending);
                            NamedQueryNames.Add(pending);
                        }
                        // Skips the operand so that i lands on the next opcode.
                        i += OperandSize(op, il, i);
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Resolves the call's method token with the declaring type's and the caller's generic
        /// arguments, and gives null if resolution throws.
        /// </summary>
        private static string CalledName(MethodInfo caller, Type type, int token)
        {
            try
            {
                return Erp.ManifestModule.ResolveMethod(token, type.IsGenericType ? type.GetGenericArguments() : null,
                                                   caller.IsGenericMethod ? caller.GetGenericArguments() : null).Name;
            }
            catch (Exception)
            {
                // Methods of types that need WPF, which does not load here, are not GetNamedQuery.
                return null;
            }
        }

        /// <summary>
        /// Gives the operand length in bytes that follows the opcode. A switch holds a 4-byte count
        /// followed by that many 4-byte targets, so 3 targets take 16 bytes. Tokens, 32-bit values
        /// and long branches take the default 4.
        /// </summary>
        private static int OperandSize(OpCode op, byte[] il, int at)
        {
            switch (op.OperandType)
            {
                case OperandType.InlineNone: return 0;
                case OperandType.ShortInlineBrTarget:
                case OperandType.ShortInlineI:
                case OperandType.ShortInlineVar: return 1;
                case OperandType.InlineVar: return 2;
                case OperandType.InlineI8:
                case OperandType.InlineR: return 8;
                case OperandType.InlineSwitch: return 4 + 4 * BitConverter.ToInt32(il, at);
                default: return 4;
            }
        }
    }
}
