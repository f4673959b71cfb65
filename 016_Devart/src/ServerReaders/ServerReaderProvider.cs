using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.DbObjects.MySql;
using Devart.SytaTor.Repository;
using Devart.Shell;
using System;

namespace ServerReaders
{
    /// <summary>
    /// Registers, for one server connection, the readers that load its objects, each gated on a
    /// server capability flag.
    /// </summary>
    internal class ServerReaderProvider : IServerReaderProvider
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PrepareReaders(IDataConnectionSupport c, IServerReaderContext m)
        {
            // Every Fill and Add method reads capability flags from this field, so PrepareReaders
            // must run before FillReaders.
            this.serverInformation = c.ServerInformation;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IDbObjectModel GetServerModel(ILocation c)
        {
            return new MySqlServerModel(c);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void FillReaders(IServerReaderContext c)
        {
            // Only server and database parents get readers; any other parent type adds nothing.
            if (c.Parent.Type == DbObjectType.Server)
            {
                this.FillServerReaders(c);
                return;
            }
            if (c.Parent.Type == DbObjectType.Database)
            {
                // This database reader is never added to the context here; it only serves as the
                // parent whose Name the table, view and routine readers attach to.
                NumG2kfJlZHT53GLVv.AofWVkNl4raLfBXn6n databaseReader = new NumG2kfJlZHT53GLVv.AofWVkNl4raLfBXn6n();
                this.FillDatabaseReaders(c, databaseReader);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FillServerReaders(IServerReaderContext c)
        {
            // Readers are chained by passing the parent reader's Name to rVF2iUVoG, so each parent
            // must exist before its children are created.
            zA8OI32oxgx5V2n3XTM.LDiHBL25sbTqnQeDbmv serverReader = new zA8OI32oxgx5V2n3XTM.LDiHBL25sbTqnQeDbmv();
            c.AddReader(serverReader);
            NumG2kfJlZHT53GLVv.AofWVkNl4raLfBXn6n databaseReader = new NumG2kfJlZHT53GLVv.AofWVkNl4raLfBXn6n();
            databaseReader.rVF2iUVoG(serverReader.Name);
            c.AddReader(databaseReader);
            this.AddUserReaders(c, serverReader);
            // Role readers are added only when the server reports DatabaseRole support.
            if (this.serverInformation.IsPropertySupported("DatabaseRole"))
            {
                this.AddRoleReaders(c, serverReader);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddUserReaders(IServerReaderContext c, zA8OI32oxgx5V2n3XTM.LDiHBL25sbTqnQeDbmv m)
        {
            jFkXZe23vPLj89DbOa4.MyXqrR2YxJZbE9QZhoA userReader = new jFkXZe23vPLj89DbOa4.MyXqrR2YxJZbE9QZhoA();
            userReader.rVF2iUVoG(m.Name);
            c.AddReader(userReader);
            // When both default-role flags are set, only the multiple-default-roles reader is
            // added, never both.
            if (this.serverInformation.IsPropertySupported("SupportsMultipleDefaultRoles"))
            {
                e5lZIS21Fv1a1BEn37Q.mpVZe22Ug1iP09vPsI2 multipleDefaultRolesReader = new e5lZIS21Fv1a1BEn37Q.mpVZe22Ug1iP09vPsI2();
                multipleDefaultRolesReader.rVF2iUVoG(userReader.Name);
                c.AddReader(multipleDefaultRolesReader);
            }
            else if (this.serverInformation.IsPropertySupported("SupportsDefaultRole"))
            {
                IpulXE2fDHZT5XTwwQb.JVQXtV2NQrbOFW7cRmu defaultRoleReader = new IpulXE2fDHZT5XTwwQb.JVQXtV2NQrbOFW7cRmu();
                defaultRoleReader.rVF2iUVoG(userReader.Name);
                c.AddReader(defaultRoleReader);
            }
            lMIvAM2JZNjA7N64T3Y.ldN0KD2Py3AefT99Vkr serverChildReader = new lMIvAM2JZNjA7N64T3Y.ldN0KD2Py3AefT99Vkr();
            serverChildReader.rVF2iUVoG(m.Name);
            c.AddReader(serverChildReader);
            IcFw9p2GWSWfYnB4B3n.U0LQb22c3727cp7NnqW otherServerChildReader = new IcFw9p2GWSWfYnB4B3n.U0LQb22c3727cp7NnqW();
            otherServerChildReader.rVF2iUVoG(m.Name);
            c.AddReader(otherServerChildReader);
            jsrka72KS3wOcVR5VqG.vWBCcW2AnhfCO958jeW userDetailsReader = new jsrka72KS3wOcVR5VqG.vWBCcW2AnhfCO958jeW();
            userDetailsReader.rVF2iUVoG(userReader.Name);
            c.AddReader(userDetailsReader);
            // Per-user function and procedure readers follow the same capability flags as the
            // database-level routine readers.
            if (this.serverInformation.IsPropertySupported("Function"))
            {
                RdCGCK2VX2oTNDBXC2j.qbCrnj2kFJS4KpR8rPZ userFunctionReader = new RdCGCK2VX2oTNDBXC2j.qbCrnj2kFJS4KpR8rPZ();
                userFunctionReader.rVF2iUVoG(userReader.Name);
                c.AddReader(userFunctionReader);
            }
            if (this.serverInformation.IsPropertySupported("Procedure"))
            {
                xnFvo42p91fKAlBvVXN.Vqto3q2whtxSRusPPL1 userProcedureReader = new xnFvo42p91fKAlBvVXN.Vqto3q2whtxSRusPPL1();
                userProcedureReader.rVF2iUVoG(userReader.Name);
                c.AddReader(userProcedureReader);
            }
            if (this.serverInformation.IsPropertySupported("DatabaseRole"))
            {
                CtRKXY2TwSpFc1TlUDF.u8ftu52MhiPbyoJy1fh serverRoleReader = new CtRKXY2TwSpFc1TlUDF.u8ftu52MhiPbyoJy1fh();
                serverRoleReader.rVF2iUVoG(m.Name);
                c.AddReader(serverRoleReader);
            }
            // The type reader is added only on servers without the MariaDB engine flag whose
            // version number exceeds 80000; a number of exactly 80000 is excluded.
            if (!this.serverInformation.IsPropertySupported("SupportsMariaEngine") && this.serverInformation.ServerVersionNumber > 80000)
            {
                UaKaoW3xxVcsWQqdIt.wil7h6YXxNK7H93qc0 userTypeReader = new UaKaoW3xxVcsWQqdIt.wil7h6YXxNK7H93qc0(DbObjectType.User);
                userTypeReader.rVF2iUVoG(userReader.Name);
                c.AddReader(userTypeReader);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddRoleReaders(IServerReaderContext c, zA8OI32oxgx5V2n3XTM.LDiHBL25sbTqnQeDbmv m)
        {
            WLSaC022RwNBbuKPJTM.EyAG842Z1qjjH0tgAlk roleReader = new WLSaC022RwNBbuKPJTM.EyAG842Z1qjjH0tgAlk();
            roleReader.rVF2iUVoG(m.Name);
            c.AddReader(roleReader);
            // The mapping reader hangs off the server reader, not the role reader, so it does not
            // depend on the role list being loaded first.
            oqMoBdziKRrtAmMvbl.RoleMappingReader roleMappingReader = new oqMoBdziKRrtAmMvbl.RoleMappingReader();
            roleMappingReader.rVF2iUVoG(m.Name);
            c.AddReader(roleMappingReader);
            kTVA6J2g0bN9Fvn83PZ.bVvfA02IP90wYDWyLr2 roleDetailsReader = new kTVA6J2g0bN9Fvn83PZ.bVvfA02IP90wYDWyLr2();
            roleDetailsReader.rVF2iUVoG(roleReader.Name);
            c.AddReader(roleDetailsReader);
            // Same version and engine gate as the user type reader, applied here to roles.
            if (!this.serverInformation.IsPropertySupported("SupportsMariaEngine") && this.serverInformation.ServerVersionNumber > 80000)
            {
                UaKaoW3xxVcsWQqdIt.wil7h6YXxNK7H93qc0 roleTypeReader = new UaKaoW3xxVcsWQqdIt.wil7h6YXxNK7H93qc0(DbObjectType.DatabaseRole);
                roleTypeReader.rVF2iUVoG(roleReader.Name);
                c.AddReader(roleTypeReader);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FillDatabaseReaders(IServerReaderContext c, NumG2kfJlZHT53GLVv.AofWVkNl4raLfBXn6n m)
        {
            // Table readers are always added; every other database object kind depends on a
            // capability flag.
            this.AddTableReaders(c, m);
            if (this.serverInformation.IsPropertySupported("View"))
            {
                this.AddViewReaders(c, m);
            }
            if (this.serverInformation.IsPropertySupported("Function"))
            {
                this.AddFunctionReaders(c, m);
            }
            if (this.serverInformation.IsPropertySupported("Procedure"))
            {
                this.AddProcedureReaders(c, m);
            }
            if (this.serverInformation.IsPropertySupported("Trigger"))
            {
                this.AddTriggerReaders(c, m);
            }
            if (this.serverInformation.IsPropertySupported("Event"))
            {
                this.AddEventReaders(c, m);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddTableReaders(IServerReaderContext c, NumG2kfJlZHT53GLVv.AofWVkNl4raLfBXn6n m)
        {
            rPSZPK2L0dGecvBb9dY.MoIGmO2nrydkSZ7nNsB tableReader = new rPSZPK2L0dGecvBb9dY.MoIGmO2nrydkSZ7nNsB();
            tableReader.rVF2iUVoG(m.Name);
            c.AddReader(tableReader);
            ATRgGCyCB1VRS3UXdf.R2eJdvqdUjAueS8wYi columnReader = new ATRgGCyCB1VRS3UXdf.R2eJdvqdUjAueS8wYi(DbObjectType.Table);
            columnReader.rVF2iUVoG(tableReader.Name);
            c.AddReader(columnReader);
            PrimaryKeys.PrimaryKeyReader primaryKeyReader = new PrimaryKeys.PrimaryKeyReader();
            // Primary keys attach to the column reader because they mark existing column models;
            // the columns must be loaded first.
            primaryKeyReader.rVF2iUVoG(columnReader.Name);
            c.AddReader(primaryKeyReader);
            DnaFkBB5OCEJAoyuag.R8TvHwOg23QsyC0MHA indexReader = new DnaFkBB5OCEJAoyuag.R8TvHwOg23QsyC0MHA();
            indexReader.rVF2iUVoG(tableReader.Name);
            c.AddReader(indexReader);
            UZPtNdlWvA5K06Y9is.nv7iARj16hRuRuFTUO indexColumnReader = new UZPtNdlWvA5K06Y9is.nv7iARj16hRuRuFTUO(DbObjectType.Table);
            // Index columns chain off the index reader, and foreign key columns off the foreign
            // key reader, so each parent set exists before its children are read.
            indexColumnReader.rVF2iUVoG(indexReader.Name);
            c.AddReader(indexColumnReader);
            Vt3YCV4SsQDBy8JSxr.kDS6F3D4mCR31y5uJw foreignKeyReader = new Vt3YCV4SsQDBy8JSxr.kDS6F3D4mCR31y5uJw();
            foreignKeyReader.rVF2iUVoG(tableReader.Name);
            c.AddReader(foreignKeyReader);
            ForeignKeys.ForeignKeyColumnReader foreignKeyColumnReader = new ForeignKeys.ForeignKeyColumnReader();
            foreignKeyColumnReader.rVF2iUVoG(foreignKeyReader.Name);
            c.AddReader(foreignKeyColumnReader);
            // Subpartitions are read only together with partitions, under the same flag.
            if (this.serverInformation.IsPropertySupported("SupportsPartitioning"))
            {
                sr3RgaS5sDWNNMWMtk.OeUUVyd5l7UYAGXSxs partitionReader = new sr3RgaS5sDWNNMWMtk.OeUUVyd5l7UYAGXSxs();
                partitionReader.rVF2iUVoG(tableReader.Name);
                c.AddReader(partitionReader);
                yNLaLq2XBMaDsAg7182.SQYax42vwsFjYpcVmXe subpartitionReader = new yNLaLq2XBMaDsAg7182.SQYax42vwsFjYpcVmXe();
                subpartitionReader.rVF2iUVoG(partitionReader.Name);
                c.AddReader(subpartitionReader);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddViewReaders(IServerReaderContext c, NumG2kfJlZHT53GLVv.AofWVkNl4raLfBXn6n m)
        {
            aDI8ra27FLnmvvuyInq.DhJvUn2mr4RuKparMdH viewReader = new aDI8ra27FLnmvvuyInq.DhJvUn2mr4RuKparMdH();
            viewReader.rVF2iUVoG(m.Name);
            c.AddReader(viewReader);
            ATRgGCyCB1VRS3UXdf.R2eJdvqdUjAueS8wYi viewColumnReader = new ATRgGCyCB1VRS3UXdf.R2eJdvqdUjAueS8wYi(DbObjectType.View);
            viewColumnReader.rVF2iUVoG(viewReader.Name);
            c.AddReader(viewColumnReader);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddFunctionReaders(IServerReaderContext c, NumG2kfJlZHT53GLVv.AofWVkNl4raLfBXn6n m)
        {
            uJGnrLx63dFxIdak2K.jLZJNltRdXYqOu9kGW functionReader = new uJGnrLx63dFxIdak2K.jLZJNltRdXYqOu9kGW();
            functionReader.rVF2iUVoG(m.Name);
            c.AddReader(functionReader);
            yHAxrKaigRrIsGyqub.SXkWN59J6Bfnu2jEs9 functionParameterReader = new yHAxrKaigRrIsGyqub.SXkWN59J6Bfnu2jEs9();
            functionParameterReader.rVF2iUVoG(functionReader.Name);
            c.AddReader(functionParameterReader);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddProcedureReaders(IServerReaderContext c, NumG2kfJlZHT53GLVv.AofWVkNl4raLfBXn6n m)
        {
            dRuP5eFy1ZbbqiJETC.imxObwW9a42KloPfOm procedureReader = new dRuP5eFy1ZbbqiJETC.imxObwW9a42KloPfOm();
            procedureReader.rVF2iUVoG(m.Name);
            c.AddReader(procedureReader);
            g8suAmEt2pPqBZ2pt1.RuSwNhHH6AcWYsut6d procedureParameterReader = new g8suAmEt2pPqBZ2pt1.RuSwNhHH6AcWYsut6d();
            procedureParameterReader.rVF2iUVoG(procedureReader.Name);
            c.AddReader(procedureParameterReader);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddTriggerReaders(IServerReaderContext c, NumG2kfJlZHT53GLVv.AofWVkNl4raLfBXn6n m)
        {
            Hxd5YA28mpPggV010cQ.eeE9Gy2sYtt9bm6BXDq triggerReader = new Hxd5YA28mpPggV010cQ.eeE9Gy2sYtt9bm6BXDq();
            triggerReader.rVF2iUVoG(m.Name);
            c.AddReader(triggerReader);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddEventReaders(IServerReaderContext c, NumG2kfJlZHT53GLVv.AofWVkNl4raLfBXn6n m)
        {
            Ud7Q4VGo17LcnxSYak.yjPK11cJKe9161ZyvH eventReader = new Ud7Q4VGo17LcnxSYak.yjPK11cJKe9161ZyvH();
            eventReader.rVF2iUVoG(m.Name);
            c.AddReader(eventReader);
        }

        private IServerInformation serverInformation;
    }
}
