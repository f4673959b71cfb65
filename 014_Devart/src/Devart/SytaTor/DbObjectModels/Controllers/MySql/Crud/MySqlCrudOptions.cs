namespace Devart.SytaTor.DbObjectModels.Controllers.MySql.Crud
{
	using Devart.Shell;
	using Devart.SytaTor.DbObjectModels.Controllers.Crud;
	/// <summary>
	/// Describes options used for CRUD procedure generation
	/// </summary>
	[OptionGroup(Name = "CRUD")]
	public class MySqlCrudOptions : CrudOptions
	{
		/// <summary>
		/// Sets default values for options
		/// </summary>
		public override void SetDefaults()
		{
			StatementUseTemplate= "USE {0};";

			this.InsertOptions.SetDefaultProcedureNameTemplate("usp_$table$_Insert");
			this.InsertOptions.SetDefaultProcedureTemplate(
				@"#region PROCEDURE $procedure$
DROP PROCEDURE IF EXISTS $procedure$;
DELIMITER \$\$
CREATE PROCEDURE $procedure$
    ($parameters$)
BEGIN
    START TRANSACTION;

    INSERT INTO $table$ ($columns$)
    VALUES ($values$);
  
    $if(!select)$/*$endif$
    -- Begin Return row code block

    SELECT $columns$
    FROM   $table$
    WHERE  $where$;

    -- End Return row code block

    $if(!select)$*/$endif$
    COMMIT;
END\$\$
DELIMITER ;
#endregion");

			this.SelectOptions.SetDefaultProcedureNameTemplate("usp_$table$_Select");
			this.SelectOptions.SetDefaultProcedureTemplate(
				@"#region PROCEDURE $procedure$
DROP PROCEDURE IF EXISTS $procedure$;
DELIMITER \$\$
CREATE PROCEDURE $procedure$
    ($parameters$)
BEGIN
    START TRANSACTION;

    SELECT $columns$
    FROM   $table$
    WHERE  $where$;

    COMMIT;
END\$\$
DELIMITER ;
#endregion");

			this.UpdateOptions.SetDefaultProcedureNameTemplate("usp_$table$_Update");
			this.UpdateOptions.SetDefaultProcedureTemplate(
				@"#region PROCEDURE $procedure$
DROP PROCEDURE IF EXISTS $procedure$;
DELIMITER \$\$
CREATE PROCEDURE $procedure$
	($parameters$)
BEGIN
    START TRANSACTION;

    UPDATE $table$
    SET    $assignments$
    WHERE  $where$;

    $if(!select)$/*$endif$
    -- Begin Return row code block

    SELECT $columns$
    FROM   $table$
    WHERE  $where$;

    -- End Return row code block

    $if(!select)$*/$endif$
    COMMIT;
END\$\$
DELIMITER ;
#endregion");

			this.DeleteOptions.SetDefaultProcedureNameTemplate("usp_$table$_Delete");
			this.DeleteOptions.SetDefaultProcedureTemplate(
				@"#region PROCEDURE $procedure$
DROP PROCEDURE IF EXISTS $procedure$;
DELIMITER \$\$
CREATE PROCEDURE $procedure$ 
	($parameters$)
BEGIN
    START TRANSACTION;

    DELETE
    FROM   $table$
    WHERE  $where$;

    COMMIT;
END\$\$
DELIMITER ;
#endregion");
			base.SetDefaults();
		}
	}
}
