// Stand-in for the EF6 provider of SQL Server Compact 4.0: provider services with a manifest for the store types
// that LocalDataStore's storage model uses, and SQL (for SQLite) generated from the command trees that EF6 hands it.
namespace System.Data.Entity.SqlServerCompact
{
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Data.Entity.Core.Common;
    using System.Data.Entity.Core.Common.CommandTrees;
    using System.Data.Entity.Core.Metadata.Edm;
    using System.Data.SqlServerCe;
    using System.IO;
    using System.Xml;

    public sealed class SqlCeProviderServices : DbProviderServices
    {
        public static readonly SqlCeProviderServices Instance = new SqlCeProviderServices();

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return "4.0";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return new SqlCeProviderManifest();
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var generator = new SqlGenerator();
            string sql = generator.Generate(commandTree);
            var parameters = new List<KeyValuePair<string, TypeUsage>>(commandTree.Parameters);
            return new SqlCeCommandDefinition(sql, parameters, generator.ConstantParameters);
        }

        /// <summary>Makes a command with the SQL and the parameters, for each execution.</summary>
        private sealed class SqlCeCommandDefinition : DbCommandDefinition
        {
            private readonly string sql;
            private readonly List<KeyValuePair<string, TypeUsage>> parameters;
            private readonly List<KeyValuePair<string, object>> constants;

            public SqlCeCommandDefinition(string sql, List<KeyValuePair<string, TypeUsage>> parameters, List<KeyValuePair<string, object>> constants)
            {
                this.sql = sql;
                this.parameters = parameters;
                this.constants = constants;
            }

            public override DbCommand CreateCommand()
            {
                var command = new SqlCeCommand { CommandText = this.sql };
                foreach (var parameter in this.parameters)
                {
                    DbParameter dbParameter = command.CreateParameter();
                    dbParameter.ParameterName = parameter.Key;
                    dbParameter.DbType = ToDbType(parameter.Value);
                    command.Parameters.Add(dbParameter);
                }

                foreach (var constant in this.constants)
                {
                    DbParameter dbParameter = command.CreateParameter();
                    dbParameter.ParameterName = constant.Key;
                    dbParameter.Value = constant.Value ?? DBNull.Value;
                    command.Parameters.Add(dbParameter);
                }

                return command;
            }

            private static DbType ToDbType(TypeUsage type)
            {
                switch (((PrimitiveType)type.EdmType).PrimitiveTypeKind)
                {
                    case PrimitiveTypeKind.Boolean: return DbType.Boolean;
                    case PrimitiveTypeKind.DateTime: return DbType.DateTime;
                    case PrimitiveTypeKind.Int32: return DbType.Int32;
                    case PrimitiveTypeKind.Int64: return DbType.Int64;
                    case PrimitiveTypeKind.Guid: return DbType.Guid;
                    default: return DbType.String;
                }
            }
        }
    }

    /// <summary>The store types: int, bit, datetime, nvarchar and ntext.</summary>
    public sealed class SqlCeProviderManifest : DbXmlEnabledProviderManifest
    {
        private const int MaxNVarCharLength = 4000;

        /// <summary>
        /// The real manifest also lists store functions; this one declares none.
        /// </summary>
        private const string ManifestXml =
            "<ProviderManifest Namespace=\"SqlServerCe\" xmlns=\"http://schemas.microsoft.com/ado/2006/04/edm/providermanifest\"><Types>"
            + "<Type Name=\"int\" PrimitiveTypeKind=\"Int32\" />"
            + "<Type Name=\"bit\" PrimitiveTypeKind=\"Boolean\" />"
            + "<Type Name=\"datetime\" PrimitiveTypeKind=\"DateTime\"><FacetDescriptions><Precision DefaultValue=\"3\" Constant=\"true\" /></FacetDescriptions></Type>"
            + "<Type Name=\"nvarchar\" PrimitiveTypeKind=\"String\"><FacetDescriptions>"
            + "<MaxLength Minimum=\"1\" Maximum=\"4000\" DefaultValue=\"4000\" Constant=\"false\" />"
            + "<Unicode DefaultValue=\"true\" Constant=\"true\" /><FixedLength DefaultValue=\"false\" Constant=\"true\" />"
            + "</FacetDescriptions></Type>"
            + "<Type Name=\"ntext\" PrimitiveTypeKind=\"String\"><FacetDescriptions>"
            + "<MaxLength DefaultValue=\"536870911\" Constant=\"true\" />"
            + "<Unicode DefaultValue=\"true\" Constant=\"true\" /><FixedLength DefaultValue=\"false\" Constant=\"true\" />"
            + "</FacetDescriptions></Type>"
            + "</Types><Functions /></ProviderManifest>";

        public SqlCeProviderManifest()
            : base(XmlReader.Create(new StringReader(ManifestXml)))
        {
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            string name = storeType.EdmType.Name.ToLowerInvariant();
            PrimitiveType edmType = this.StoreTypeNameToEdmPrimitiveType[name];
            if (name == "nvarchar")
            {
                return TypeUsage.CreateStringTypeUsage(edmType, true, false, MaxLength(storeType) ?? MaxNVarCharLength);
            }

            return name == "ntext" ? TypeUsage.CreateStringTypeUsage(edmType, true, false) : TypeUsage.CreateDefaultTypeUsage(edmType);
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            switch (((PrimitiveType)edmType.EdmType).PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Int32:
                    return this.StoreType("int");
                case PrimitiveTypeKind.Boolean:
                    return this.StoreType("bit");
                case PrimitiveTypeKind.DateTime:
                    return this.StoreType("datetime");
                case PrimitiveTypeKind.String:
                    int? maxLength = MaxLength(edmType);
                    return maxLength.HasValue && maxLength <= MaxNVarCharLength
                        ? TypeUsage.CreateStringTypeUsage(this.StoreTypeNameToStorePrimitiveType["nvarchar"], true, false, maxLength.Value)
                        : this.StoreType("ntext");
                // Int64, Guid and any other kinds besides these four throw here, where the real
                // provider maps them to store types such as bigint and uniqueidentifier.
                default:
                    throw new NotSupportedException("No store type for " + edmType);
            }
        }

        protected override XmlReader GetDbInformation(string informationType)
        {
            throw new NotSupportedException("The SQL Server Compact stand-in has no " + informationType);
        }

        private TypeUsage StoreType(string name)
        {
            return TypeUsage.CreateDefaultTypeUsage(this.StoreTypeNameToStorePrimitiveType[name]);
        }

        private static int? MaxLength(TypeUsage type)
        {
            Facet facet;
            if (type.Facets.TryGetValue("MaxLength", false, out facet) && !facet.IsUnbounded && facet.Value != null)
            {
                return (int)facet.Value;
            }

            return null;
        }
    }
}
