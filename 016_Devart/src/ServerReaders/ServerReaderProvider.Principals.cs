using Devart.SytaTor;
using Devart.SytaTor.Repository;

namespace ServerReaders
{
    /// <summary>
    /// The user and role readers of the server: their readers are not written yet (left out of the build,
    /// README "Left out of the build").
    /// </summary>
    internal partial class ServerReaderProvider
    {
        partial void AddPrincipalReaders(IServerReaderContext c, MySql5.Core.Scripting.Readers.ServerReader m)
        {
            this.AddUserReaders(c, m);
            // Role readers are added only when the server reports DatabaseRole support.
            if (this.serverInformation.IsPropertySupported("DatabaseRole"))
            {
                this.AddRoleReaders(c, m);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddUserReaders(IServerReaderContext c, MySql5.Core.Scripting.Readers.ServerReader m)
        {
            jFkXZe23vPLj89DbOa4.MyXqrR2YxJZbE9QZhoA userReader = new jFkXZe23vPLj89DbOa4.MyXqrR2YxJZbE9QZhoA();
            userReader.AddDependency(m.Name);
            c.AddReader(userReader);
            // When both default-role flags are set, only the multiple-default-roles reader is
            // added, never both.
            if (this.serverInformation.IsPropertySupported("SupportsMultipleDefaultRoles"))
            {
                e5lZIS21Fv1a1BEn37Q.mpVZe22Ug1iP09vPsI2 multipleDefaultRolesReader = new e5lZIS21Fv1a1BEn37Q.mpVZe22Ug1iP09vPsI2();
                multipleDefaultRolesReader.AddDependency(userReader.Name);
                c.AddReader(multipleDefaultRolesReader);
            }
            else if (this.serverInformation.IsPropertySupported("SupportsDefaultRole"))
            {
                IpulXE2fDHZT5XTwwQb.JVQXtV2NQrbOFW7cRmu defaultRoleReader = new IpulXE2fDHZT5XTwwQb.JVQXtV2NQrbOFW7cRmu();
                defaultRoleReader.AddDependency(userReader.Name);
                c.AddReader(defaultRoleReader);
            }
            lMIvAM2JZNjA7N64T3Y.ldN0KD2Py3AefT99Vkr serverChildReader = new lMIvAM2JZNjA7N64T3Y.ldN0KD2Py3AefT99Vkr();
            serverChildReader.AddDependency(m.Name);
            c.AddReader(serverChildReader);
            IcFw9p2GWSWfYnB4B3n.U0LQb22c3727cp7NnqW otherServerChildReader = new IcFw9p2GWSWfYnB4B3n.U0LQb22c3727cp7NnqW();
            otherServerChildReader.AddDependency(m.Name);
            c.AddReader(otherServerChildReader);
            jsrka72KS3wOcVR5VqG.vWBCcW2AnhfCO958jeW userDetailsReader = new jsrka72KS3wOcVR5VqG.vWBCcW2AnhfCO958jeW();
            userDetailsReader.AddDependency(userReader.Name);
            c.AddReader(userDetailsReader);
            // Per-user function and procedure readers follow the same capability flags as the
            // database-level routine readers.
            if (this.serverInformation.IsPropertySupported("Function"))
            {
                RdCGCK2VX2oTNDBXC2j.qbCrnj2kFJS4KpR8rPZ userFunctionReader = new RdCGCK2VX2oTNDBXC2j.qbCrnj2kFJS4KpR8rPZ();
                userFunctionReader.AddDependency(userReader.Name);
                c.AddReader(userFunctionReader);
            }
            if (this.serverInformation.IsPropertySupported("Procedure"))
            {
                xnFvo42p91fKAlBvVXN.Vqto3q2whtxSRusPPL1 userProcedureReader = new xnFvo42p91fKAlBvVXN.Vqto3q2whtxSRusPPL1();
                userProcedureReader.AddDependency(userReader.Name);
                c.AddReader(userProcedureReader);
            }
            if (this.serverInformation.IsPropertySupported("DatabaseRole"))
            {
                CtRKXY2TwSpFc1TlUDF.u8ftu52MhiPbyoJy1fh serverRoleReader = new CtRKXY2TwSpFc1TlUDF.u8ftu52MhiPbyoJy1fh();
                serverRoleReader.AddDependency(m.Name);
                c.AddReader(serverRoleReader);
            }
            // The type reader is added only on servers without the MariaDB engine flag whose
            // version number exceeds 80000; a number of exactly 80000 is excluded.
            if (!this.serverInformation.IsPropertySupported("SupportsMariaEngine") && this.serverInformation.ServerVersionNumber > 80000)
            {
                UaKaoW3xxVcsWQqdIt.wil7h6YXxNK7H93qc0 userTypeReader = new UaKaoW3xxVcsWQqdIt.wil7h6YXxNK7H93qc0(DbObjectType.User);
                userTypeReader.AddDependency(userReader.Name);
                c.AddReader(userTypeReader);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddRoleReaders(IServerReaderContext c, MySql5.Core.Scripting.Readers.ServerReader m)
        {
            WLSaC022RwNBbuKPJTM.EyAG842Z1qjjH0tgAlk roleReader = new WLSaC022RwNBbuKPJTM.EyAG842Z1qjjH0tgAlk();
            roleReader.AddDependency(m.Name);
            c.AddReader(roleReader);
            // The mapping reader hangs off the server reader, not the role reader, so it does not
            // depend on the role list being loaded first.
            oqMoBdziKRrtAmMvbl.RoleMappingReader roleMappingReader = new oqMoBdziKRrtAmMvbl.RoleMappingReader();
            roleMappingReader.AddDependency(m.Name);
            c.AddReader(roleMappingReader);
            kTVA6J2g0bN9Fvn83PZ.bVvfA02IP90wYDWyLr2 roleDetailsReader = new kTVA6J2g0bN9Fvn83PZ.bVvfA02IP90wYDWyLr2();
            roleDetailsReader.AddDependency(roleReader.Name);
            c.AddReader(roleDetailsReader);
            // Same version and engine gate as the user type reader, applied here to roles.
            if (!this.serverInformation.IsPropertySupported("SupportsMariaEngine") && this.serverInformation.ServerVersionNumber > 80000)
            {
                UaKaoW3xxVcsWQqdIt.wil7h6YXxNK7H93qc0 roleTypeReader = new UaKaoW3xxVcsWQqdIt.wil7h6YXxNK7H93qc0(DbObjectType.DatabaseRole);
                roleTypeReader.AddDependency(roleReader.Name);
                c.AddReader(roleTypeReader);
            }
        }
    }
}
