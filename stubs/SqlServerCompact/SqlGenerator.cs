// Part of the SQL Server Compact stand-in: SQL for SQLite from EF6 command trees. Every relational expression
// becomes a nested SELECT over its input; constants become parameters.
namespace System.Data.Entity.SqlServerCompact
{
    using System.Collections.Generic;
    using System.Data.Entity.Core.Common.CommandTrees;
    using System.Data.Entity.Core.Metadata.Edm;
    using System.Globalization;
    using System.Linq;

    internal sealed class SqlGenerator
    {
        public readonly List<KeyValuePair<string, object>> ConstantParameters = new List<KeyValuePair<string, object>>();

        /// <summary>The variable of a modification's target: its columns are written unqualified.</summary>
        private string targetVariable;

        public string Generate(DbCommandTree commandTree)
        {
            var query = commandTree as DbQueryCommandTree;
            if (query != null)
            {
                return this.Sql(query.Query);
            }

            var insert = commandTree as DbInsertCommandTree;
            if (insert != null)
            {
                string table = TableName(insert.Target);
                this.targetVariable = insert.Target.VariableName;
                var clauses = insert.SetClauses.Cast<DbSetClause>().ToList();
                string sql = string.Format(
                    "INSERT INTO {0} ({1}) VALUES ({2})",
                    table,
                    string.Join(", ", clauses.Select(c => this.Sql(c.Property))),
                    string.Join(", ", clauses.Select(c => this.Sql(c.Value))));
                if (insert.Returning != null)
                {
                    // Generated values are read back through SQLite's rowid and
                    // last_insert_rowid(), which SQL Server Compact does not have.
                    sql += string.Format("; SELECT {0} FROM {1} WHERE rowid = last_insert_rowid()", this.Columns(insert.Returning), table);
                }

                return sql;
            }

            var update = commandTree as DbUpdateCommandTree;
            if (update != null)
            {
                this.targetVariable = update.Target.VariableName;
                return string.Format(
                    "UPDATE {0} SET {1} WHERE {2}",
                    TableName(update.Target),
                    string.Join(", ", update.SetClauses.Cast<DbSetClause>().Select(c => this.Sql(c.Property) + " = " + this.Sql(c.Value))),
                    this.Sql(update.Predicate));
            }

            var delete = commandTree as DbDeleteCommandTree;
            if (delete != null)
            {
                this.targetVariable = delete.Target.VariableName;
                return string.Format("DELETE FROM {0} WHERE {1}", TableName(delete.Target), this.Sql(delete.Predicate));
            }

            throw new NotSupportedException("Command tree not supported: " + commandTree.CommandTreeKind);
        }

        private string Sql(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Scan:
                    return "SELECT * FROM " + Quote(Table(((DbScanExpression)e).Target));
                case DbExpressionKind.Filter:
                    var filter = (DbFilterExpression)e;
                    return string.Format("SELECT * FROM {0} WHERE {1}", this.From(filter.Input), this.Sql(filter.Predicate));
                case DbExpressionKind.Project:
                    var project = (DbProjectExpression)e;
                    return string.Format("SELECT {0} FROM {1}", this.Columns(project.Projection), this.From(project.Input));
                case DbExpressionKind.Sort:
                    var sort = (DbSortExpression)e;
                    return string.Format(
                        "SELECT * FROM {0} ORDER BY {1}",
                        this.From(sort.Input),
                        string.Join(", ", sort.SortOrder.Select(k => this.Sql(k.Expression) + (k.Ascending ? string.Empty : " DESC"))));
                case DbExpressionKind.Limit:
                    var limit = (DbLimitExpression)e;
                    return string.Format("SELECT * FROM ({0}) LIMIT {1}", this.Sql(limit.Argument), this.Sql(limit.Limit));
                case DbExpressionKind.IsEmpty:
                    return "NOT EXISTS (" + this.Sql(((DbIsEmptyExpression)e).Argument) + ")";
                case DbExpressionKind.NewInstance:
                    // a collection of one row such as {1} AS X, the input of the projection of Any()
                    return "SELECT " + this.Columns(((DbNewInstanceExpression)e).Arguments.Single());
                case DbExpressionKind.Property:
                    var property = (DbPropertyExpression)e;
                    var variable = property.Instance as DbVariableReferenceExpression;
                    if (variable == null)
                    {
                        throw new NotSupportedException("Property of a nested row: " + property.Property.Name);
                    }

                    return variable.VariableName == this.targetVariable
                        ? Quote(property.Property.Name)
                        : Quote(variable.VariableName) + "." + Quote(property.Property.Name);
                case DbExpressionKind.Constant:
                    string name = "c" + this.ConstantParameters.Count.ToString(CultureInfo.InvariantCulture);
                    this.ConstantParameters.Add(new KeyValuePair<string, object>(name, ((DbConstantExpression)e).Value));
                    return "@" + name;
                case DbExpressionKind.ParameterReference:
                    return "@" + ((DbParameterReferenceExpression)e).ParameterName;
                case DbExpressionKind.Null:
                    return "NULL";
                case DbExpressionKind.Equals:
                    return this.Binary((DbBinaryExpression)e, "=");
                case DbExpressionKind.And:
                    return this.Binary((DbBinaryExpression)e, "AND");
                case DbExpressionKind.Or:
                    return this.Binary((DbBinaryExpression)e, "OR");
                case DbExpressionKind.Not:
                    return "(NOT " + this.Sql(((DbNotExpression)e).Argument) + ")";
                case DbExpressionKind.IsNull:
                    return "(" + this.Sql(((DbIsNullExpression)e).Argument) + " IS NULL)";
                // A cast yields only its argument's SQL and drops the target type; the Entity
                // Framework providers instead emit a CAST to the store type.
                case DbExpressionKind.Cast:
                    return this.Sql(((DbCastExpression)e).Argument);
                case DbExpressionKind.Case:
                    var caseExpression = (DbCaseExpression)e;
                    return "(CASE"
                        + string.Concat(caseExpression.When.Select((when, i) => " WHEN " + this.Sql(when) + " THEN " + this.Sql(caseExpression.Then[i])))
                        + " ELSE " + this.Sql(caseExpression.Else) + " END)";
                case DbExpressionKind.Function:
                    return this.Function((DbFunctionExpression)e);
                // Only the expression kinds listed above are translated here, and any other kind
                // throws NotSupportedException, whereas the real provider also translates kinds
                // such as joins and comparisons other than equality.
                default:
                    throw new NotSupportedException("Expression not supported: " + e.ExpressionKind);
            }
        }

        private string Binary(DbBinaryExpression e, string op)
        {
            return "(" + this.Sql(e.Left) + " " + op + " " + this.Sql(e.Right) + ")";
        }

        private string Function(DbFunctionExpression e)
        {
            string[] arguments = e.Arguments.Select(this.Sql).ToArray();
            switch (e.Function.Name)
            {
                case "ToUpper":
                    return "UPPER(" + arguments[0] + ")";
                case "Trim":
                    return "TRIM(" + arguments[0] + ")";
                // NewGuid becomes SQLite's RANDOM(), which returns a random 64-bit integer rather
                // than a GUID, while the SQL Server Compact provider maps NewGuid to NEWID().
                case "NewGuid":
                    return "RANDOM()";
                default:
                    throw new NotSupportedException("Function not supported: " + e.Function.FullName);
            }
        }

        /// <summary>The columns of a row (each under its name) or a single value.</summary>
        private string Columns(DbExpression projection)
        {
            var row = projection as DbNewInstanceExpression;
            if (row == null)
            {
                return this.Sql(projection) + " AS " + Quote("Value");
            }

            var members = ((RowType)TypeUsageOfElement(row).EdmType).Properties;
            return string.Join(", ", row.Arguments.Select((argument, i) => this.Sql(argument) + " AS " + Quote(members[i].Name)));
        }

        private string From(DbExpressionBinding input)
        {
            return "(" + this.Sql(input.Expression) + ") AS " + Quote(input.VariableName);
        }

        private static TypeUsage TypeUsageOfElement(DbExpression e)
        {
            var collection = e.ResultType.EdmType as CollectionType;
            return collection == null ? e.ResultType : collection.TypeUsage;
        }

        private static string TableName(DbExpressionBinding target)
        {
            return Quote(Table(((DbScanExpression)target.Expression).Target));
        }

        private static string Table(EntitySetBase entitySet)
        {
            var set = entitySet as EntitySet;
            return set != null && set.Table != null ? set.Table : entitySet.Name;
        }

        private static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }
    }
}
