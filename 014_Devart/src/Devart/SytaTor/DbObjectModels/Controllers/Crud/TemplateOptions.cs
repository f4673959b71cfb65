namespace Devart.SytaTor.DbObjectModels.Controllers.Crud
{
	/// <summary>
	/// The templates of one statement's procedure (its name and its code, StringTemplate with '$' delimiters) and the
	/// order of its columns; SetDefaults puts back the defaults the provider set.
	/// </summary>
	public abstract class TemplateOptions
	{
		private string defaultProcedureNameTemplate;
		private string defaultProcedureTemplate;

		public string ProcedureNameTemplate { get; set; }

		public string ProcedureTemplate { get; set; }

		public ColumnsOrder ColumnsOrder { get; set; }

		public void SetDefaultProcedureNameTemplate(string template)
		{
			defaultProcedureNameTemplate = template;
			ProcedureNameTemplate = template;
		}

		public void SetDefaultProcedureTemplate(string template)
		{
			defaultProcedureTemplate = template;
			ProcedureTemplate = template;
		}

		public virtual void SetDefaults()
		{
			ProcedureNameTemplate = defaultProcedureNameTemplate;
			ProcedureTemplate = defaultProcedureTemplate;
			ColumnsOrder = ColumnsOrder.Ordinal;
		}
	}
}
