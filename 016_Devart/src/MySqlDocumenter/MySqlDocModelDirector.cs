/*
 * Sets up the MySQL document model director by registering one handler object per database object
 * type with the base DocModelDirector in its constructor, from Unknown through Package. The Server
 * and Database handlers also receive the director itself. The remaining handlers get only the text
 * cache, except the Unknown handler, which receives neither.
 */
namespace MySqlDocumenter
{
    using Devart.SytaTor;
    using Devart.SytaTor.Documenter;
    using Devart.Shell;

    internal class MySqlDocModelDirector : DocModelDirector
    {
        public MySqlDocModelDirector(IIocContainer container, ITextCache textCache)
            : base(container, textCache)
        {
            base.Register(DbObjectType.Unknown, new cE2());
            base.Register(DbObjectType.Server, new X5L(this, textCache));
            base.Register(DbObjectType.Database, new rEQ(this, textCache));
            base.Register(DbObjectType.Table, new m5v(textCache));
            base.Register(DbObjectType.View, new kEe(textCache));
            base.Register(DbObjectType.Procedure, new jEU(textCache));
            base.Register(DbObjectType.Function, new EEX(textCache));
            base.Register(DbObjectType.Trigger, new zEO(textCache));
            base.Register(DbObjectType.Event, new MEY(textCache));
            base.Register(DbObjectType.User, new eEi(textCache));
            base.Register(DbObjectType.DatabaseRole, new CE6(textCache));
            base.Register(DbObjectType.Sequence, new uEy(textCache));
            base.Register(DbObjectType.Package, new vEP(textCache));
        }
    }
}
