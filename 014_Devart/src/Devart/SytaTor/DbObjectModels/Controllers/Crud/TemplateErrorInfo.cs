namespace Devart.SytaTor.DbObjectModels.Controllers.Crud
{
	/// <summary>
	/// An error of one template: the template's name and the message.
	/// </summary>
	public class TemplateErrorInfo
	{
		public TemplateErrorInfo(string templateName, string message)
		{
			TemplateName = templateName;
			Message = message;
		}

		public string TemplateName { get; set; }

		public string Message { get; }

		public override string ToString()
		{
			return TemplateName + ": " + Message;
		}
	}
}
