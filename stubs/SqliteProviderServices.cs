// Stand-in for an Entity Framework 6 store provider for SQLite. It runs over Mono's own ADO.NET provider
// Mono.Data.Sqlite and turns only the command trees that this site's queries, inserts, updates and deletes make into SQL.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Linq;
using System.Xml;

namespace BELSANIA.Stubs
{
    public class SqliteProviderServices : DbProviderServices
    {
        public static readonly SqliteProviderServices Instance = new SqliteProviderServices();

        protected override string GetDbProviderManifestToken(DbConnection connection) => "sqlite";

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) => new SqliteManifest();

        /// <summary>
        /// Always reports the database as existing. It ignores the connection, the timeout and the
        /// store items, and makes no check.
        /// </summary>
        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection) => true;

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var command = DbProviderFactories.GetFactory("Mono.Data.Sqlite").CreateCommand();
            new SqlWriter(command).Write(commandTree);
            return CreateCommandDefinition(command);
        }
    }

    class SqliteManifest : DbXmlEnabledProviderManifest
    {
        public SqliteManifest() : base(XmlReader.Create(new StringReader(
            "<ProviderManifest Namespace='SQLite' xmlns='http://schemas.microsoft.com/ado/2006/04/edm/providermanifest'><Types>" +
            "<Type Name='int' PrimitiveTypeKind='Int32'/><Type Name='text' PrimitiveTypeKind='String'><FacetDescriptions><MaxLength DefaultValue='2147483647' Constant='true'/>" +
            "<Unicode DefaultValue='true' Constant='true'/><FixedLength DefaultValue='false' Constant='true'/></FacetDescriptions></Type></Types></ProviderManifest>")))
        {
        }

        public override TypeUsage GetEdmType(TypeUsage storeType) =>
            TypeUsage.CreateDefaultTypeUsage(PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind));

        /// <summary>
        /// Every primitive kind other than Int32 maps to text, so decimals, dates, Booleans and
        /// binary values all get text columns. The manifest above declares only the int and text
        /// store types.
        /// </summary>
        public override TypeUsage GetStoreType(TypeUsage edmType) =>
            TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToStorePrimitiveType[((PrimitiveType)edmType.EdmType).PrimitiveTypeKind == PrimitiveTypeKind.Int32 ? "int" : "text"]);

        protected override XmlReader GetDbInformation(string informationType) => null;
    }

    class SqlWriter
    {
        readonly DbCommand command;
        bool modification;

        public SqlWriter(DbCommand command) { this.command = command; }

        public void Write(DbCommandTree tree)
        {
            foreach (var parameter in tree.Parameters)
                Parameter(parameter.Key, null);
            if (tree is DbQueryCommandTree query)
            {
                command.CommandText = Sql(query.Query);
                return;
            }
            modification = true;
            var table = ((DbScanExpression)((DbModificationCommandTree)tree).Target.Expression).Target.Name;
            if (tree is DbInsertCommandTree insert)
                command.CommandText = "INSERT INTO " + table + " (" + List(insert.SetClauses, c => Sql(c.Property)) +
                    ") VALUES (" + List(insert.SetClauses, c => Sql(c.Value)) + ")" +
                    (insert.Returning == null ? "" : " RETURNING " + string.Join(", ", ((DbNewInstanceExpression)insert.Returning).Arguments.Select(Sql)));
            else if (tree is DbUpdateCommandTree update)
                command.CommandText = "UPDATE " + table + " SET " + List(update.SetClauses, c => Sql(c.Property) + " = " + Sql(c.Value)) + " WHERE " + Sql(update.Predicate);
            else
                command.CommandText = "DELETE FROM " + table + " WHERE " + Sql(((DbDeleteCommandTree)tree).Predicate);
        }

        string List(IEnumerable<DbModificationClause> clauses, Func<DbSetClause, string> sql) => string.Join(", ", clauses.Cast<DbSetClause>().Select(sql));

        string From(DbExpressionBinding input) => "(" + Sql(input.Expression) + ") AS " + input.VariableName;

        string Sql(DbExpression e)
        {
            switch (e)
            {
                case DbScanExpression scan:
                    return "SELECT * FROM " + scan.Target.Name;
                case DbFilterExpression filter:
                    return "SELECT * FROM " + From(filter.Input) + " WHERE " + Sql(filter.Predicate);
                case DbProjectExpression project:
                    var row = (DbNewInstanceExpression)project.Projection;
                    var columns = ((RowType)row.ResultType.EdmType).Properties;
                    return "SELECT " + string.Join(", ", row.Arguments.Select((a, i) => Sql(a) + " AS " + columns[i].Name)) + " FROM " + From(project.Input);
                case DbLimitExpression limit:
                    return "SELECT * FROM (" + Sql(limit.Argument) + ") LIMIT " + Sql(limit.Limit);
                case DbPropertyExpression property:
                    return (modification ? "" : Sql(property.Instance) + ".") + property.Property.Name;
                case DbVariableReferenceExpression variable:
                    return variable.VariableName;
                case DbParameterReferenceExpression parameter:
                    return "@" + parameter.ParameterName;
                case DbConstantExpression constant:
                    return "@" + Parameter("c" + command.Parameters.Count, constant.Value);
                case DbNullExpression _:
                    return "NULL";
                case DbIsNullExpression isNull:
                    return "(" + Sql(isNull.Argument) + " IS NULL)";
                case DbNotExpression not:
                    return "(NOT " + Sql(not.Argument) + ")";
                case DbBinaryExpression binary:
                    return "(" + Sql(binary.Left) + " " + (e.ExpressionKind == DbExpressionKind.Equals ? "=" : e.ExpressionKind.ToString().ToUpper()) + " " + Sql(binary.Right) + ")";
                case DbFunctionExpression function when function.Function.Name == "IndexOf":
                    return "instr(" + Sql(function.Arguments[1]) + ", " + Sql(function.Arguments[0]) + ")";
            }
            // Any expression kind not matched above throws here instead of being translated. That
            // includes joins, sorts, grouping and every function except IndexOf.
            throw new NotSupportedException(e.ExpressionKind.ToString());
        }

        string Parameter(string name, object value)
        {
            var parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value;
            command.Parameters.Add(parameter);
            return name;
        }
    }
}
