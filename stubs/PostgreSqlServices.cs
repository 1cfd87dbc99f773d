// Stand-in for an Entity Framework 6 provider for PostgreSQL, none being served by NuGet here. It
// writes PostgreSQL for the query, insert, update and delete trees that this program's LINQ makes
// and runs it through Npgsql, every value sent as a parameter.
using System;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Linq;
using System.Xml;
using Npgsql;

namespace PostgreSqlProvider
{
    public class PostgreSqlServices : DbProviderServices
    {
        public static PostgreSqlServices Instance { get; } = new PostgreSqlServices();

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return "PostgreSQL";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return new Manifest();
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var command = new NpgsqlCommand();
            // Each parameter that is not Int32 is declared as String here, whereas a full
            // PostgreSQL provider for EF6 maps each EDM primitive type to its own database type.
            foreach (var parameter in commandTree.Parameters)
                command.Parameters.Add(new NpgsqlParameter(parameter.Key,
                    ((PrimitiveType)parameter.Value.EdmType).PrimitiveTypeKind == PrimitiveTypeKind.Int32 ? DbType.Int32 : DbType.String));
            command.CommandText = new SqlWriter(command).Write(commandTree);
            return CreateCommandDefinition(command);
        }
    }

    internal class Manifest : DbXmlEnabledProviderManifest
    {
        /// <summary>
        /// Only int4 and text are described here; a full provider's manifest lists the many
        /// PostgreSQL types and their facets.
        /// </summary>
        private const string Types = "<ProviderManifest Namespace='PostgreSQL' xmlns='http://schemas.microsoft.com/ado/2006/04/edm/providermanifest'><Types>"
            + "<Type Name='int4' PrimitiveTypeKind='Int32'/><Type Name='text' PrimitiveTypeKind='String'><FacetDescriptions>"
            + "<MaxLength DefaultValue='1073741823' Constant='true'/><Unicode DefaultValue='true' Constant='true'/><FixedLength DefaultValue='false' Constant='true'/>"
            + "</FacetDescriptions></Type></Types></ProviderManifest>";

        public Manifest() : base(XmlReader.Create(new StringReader(Types))) { }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            return TypeUsage.CreateDefaultTypeUsage(PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind));
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            // Throws in this stub, where a full provider answers with the store type that matches
            // the EDM type.
            throw new NotSupportedException();
        }

        protected override XmlReader GetDbInformation(string informationType)
        {
            throw new NotSupportedException();
        }
    }

    internal class SqlWriter
    {
        private readonly NpgsqlCommand command;

        public SqlWriter(NpgsqlCommand command)
        {
            this.command = command;
        }

        public string Write(DbCommandTree tree)
        {
            switch (tree)
            {
                case DbQueryCommandTree query:
                    return Select(query.Query);
                case DbInsertCommandTree insert:
                    var clauses = insert.SetClauses.Cast<DbSetClause>();
                    return "INSERT INTO " + Table(insert.Target) + " (" + string.Join(", ", clauses.Select(c => Column(c.Property)))
                        + ") VALUES (" + string.Join(", ", clauses.Select(c => Scalar(c.Value))) + ")" + Returning(insert.Returning);
                case DbUpdateCommandTree update:
                    return "UPDATE " + Table(update.Target) + " SET "
                        + string.Join(", ", update.SetClauses.Cast<DbSetClause>().Select(c => Column(c.Property) + " = " + Scalar(c.Value)))
                        + " WHERE " + Scalar(update.Predicate) + Returning(update.Returning);
                case DbDeleteCommandTree delete:
                    return "DELETE FROM " + Table(delete.Target) + " WHERE " + Scalar(delete.Predicate);
            }
            throw new NotSupportedException(tree.CommandTreeKind.ToString());
        }

        private string Select(DbExpression e)
        {
            switch (e)
            {
                case DbScanExpression scan:
                    return "SELECT * FROM " + Quote(scan.Target.Name);
                case DbFilterExpression filter:
                    return "SELECT * FROM " + From(filter.Input) + " WHERE " + Scalar(filter.Predicate);
                case DbProjectExpression project:
                    return "SELECT " + Columns((DbNewInstanceExpression)project.Projection) + " FROM " + From(project.Input);
                case DbLimitExpression limit:
                    return "SELECT * FROM (" + Select(limit.Argument) + ") AS limited LIMIT " + Scalar(limit.Limit);
            }
            // Other query shapes, such as sorts, joins or aggregates, throw here; a full provider
            // writes SQL for them.
            throw new NotSupportedException(e.ExpressionKind.ToString());
        }

        private string Scalar(DbExpression e)
        {
            switch (e)
            {
                case DbPropertyExpression property:
                    return Quote(((DbVariableReferenceExpression)property.Instance).VariableName) + "." + Quote(property.Property.Name);
                case DbParameterReferenceExpression parameter:
                    return "@" + parameter.ParameterName;
                case DbConstantExpression constant:
                    var name = "c" + command.Parameters.Count;
                    command.Parameters.AddWithValue(name, constant.Value);
                    return "@" + name;
                case DbNullExpression _:
                    return "NULL";
                case DbComparisonExpression equals when e.ExpressionKind == DbExpressionKind.Equals:
                    return "(" + Scalar(equals.Left) + " = " + Scalar(equals.Right) + ")";
                case DbAndExpression and:
                    return "(" + Scalar(and.Left) + " AND " + Scalar(and.Right) + ")";
                case DbOrExpression or:
                    return "(" + Scalar(or.Left) + " OR " + Scalar(or.Right) + ")";
                case DbIsNullExpression isNull:
                    return "(" + Scalar(isNull.Argument) + " IS NULL)";
            }
            throw new NotSupportedException(e.ExpressionKind.ToString());
        }

        private string From(DbExpressionBinding input)
        {
            return "(" + Select(input.Expression) + ") AS " + Quote(input.VariableName);
        }

        private string Columns(DbNewInstanceExpression row)
        {
            var names = ((RowType)row.ResultType.EdmType).Properties;
            return string.Join(", ", row.Arguments.Select((a, i) => Scalar(a) + " AS " + Quote(names[i].Name)));
        }

        private string Table(DbExpressionBinding target)
        {
            return Quote(((DbScanExpression)target.Expression).Target.Name) + " AS " + Quote(target.VariableName);
        }

        private static string Column(DbExpression property)
        {
            return Quote(((DbPropertyExpression)property).Property.Name);
        }

        private string Returning(DbExpression returning)
        {
            return returning == null ? "" : " RETURNING " + Columns((DbNewInstanceExpression)returning);
        }

        private static string Quote(string name)
        {
            return "\"" + name + "\"";
        }
    }
}
