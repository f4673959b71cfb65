/*
 * Builds comparison documents for one object type; the provider string selects the service
 * container, whose comparison service supplies the container passed to each new document.
 */
using Devart.SytaTor.DbObjects;
using Devart.Shell;
using System;

namespace Devart.SytaTor.Compare.UI;

public class ComparisonDocumentFactory<T> : IDocumentFactory
	where T : class, IComparisonObject
{
	private readonly string provider;

	public ComparisonDocumentFactory(string provider)
	{
		this.provider = provider;
	}

	#region IDocumentFactory Members

	/// <summary>
	/// The moniker is ignored; every moniker maps to the same generic document type.
	/// </summary>
	public Type GetDocumentType(string moniker)
	{
		return typeof(ComparisonDocument<T>);
	}

	public IDocument CreateDocument(string moniker, IDocumentData docData)
	{
		IDocument result = null;
		try
		{
			IComparisonService service = ServiceManager.GetContainer(provider).Resolve<IComparisonService>();
			result = new ComparisonDocument<T>(service.Container, moniker, provider, docData);
		}
		catch
		{
            result?.TryDispose();
			throw;
		}
		return result;
	}

	#endregion
}
