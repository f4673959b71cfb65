/*
 * Builds the documentation model tree from registered per-type builders. The top-level Build
 * creates a "Project" root, adds a cover page, then builds one model per server under a "Servers"
 * list. The per-object Build picks a builder by dbObject.Type. The cover page comes from the
 * builder registered under DbObjectType.Unknown, so builders must be registered before any Build
 * call.
 */
using System;
using System.Collections.Generic;

namespace Devart.SytaTor.Documenter
{
	public class DocModelDirector : IModelDirector, IModelBuilderProvider
	{
		/// <summary>
		/// Keyed by object type, with at most one builder per type; a later Register for the same
		/// type replaces the earlier builder.
		/// </summary>
		private Dictionary<DbObjectType, IModelBuilder> builders = new Dictionary<DbObjectType, IModelBuilder>();
		private ITextCache cache;
		/// <summary>
		/// Built on the first Build call and then reused, so every later root shares the same cover
		/// page instance.
		/// </summary>
		private IDocModel coverPage;

		public DocModelDirector(ITextCache cache)
		{
			this.cache = cache;
		}

		/// <summary>
		/// The providers' directors are made by the container, which hands itself in.
		/// </summary>
		public DocModelDirector(Devart.Shell.IIocContainer container, ITextCache cache)
			: this(cache)
		{
		}

		public DocModel Build(IEnumerable<IDbObjectModel> servers)
		{
			DocModel root = new DocModel("Root");
			root.Id = "Project";
			root.Name = "Project";
			root.DisplayName = DocumenterSR.Project;

			if (coverPage == null)
			{
				coverPage = GetCoverPageBuilder().Build(null, root, null);
			}
			root.AddProperty(new Property("CoverPage", coverPage, false));

			var serversModel = new List<IDocModel>();
			foreach (var server in servers)
			{
				// Each server model gets the new root as its owner and no builder context.
				var serverModel = Build(server, root, null);
				serversModel.Add(serverModel);
			}

			DocModelCollection serversCollection = new DocModelCollection();
			serversCollection.Name = "Servers";
			serversCollection.DisplayName = DocumenterSR.Servers;
			serversCollection.ImageId = 1002;
			serversCollection.AddObjects(serversModel, DocumenterSR.Servers, PresentationType.List, false);
			root.AddMember(new IncludableProperty("Servers", serversCollection, PresentationType.List, true, DocumenterSR.Servers));
			return root;

		}

		public IDocModel Build(IDbObjectModel dbObject, IDocModel owner, BuilderContext builderContext)
		{
			IModelBuilder builder;
			if (builders.TryGetValue(dbObject.Type, out builder))
			{
				return builder.Build(dbObject, owner, builderContext);
			}

			// The message names the object's CLR type, not its DbObjectType value.
			throw new InvalidOperationException(string.Format("Not registered a model builder for {0} object.", dbObject.GetType().Name));
		}

		public void Register(DbObjectType type, IModelBuilder builder)
		{
			this.builders[type] = builder;
		}

		private IModelBuilder GetCoverPageBuilder()
		{
			IModelBuilder builder;
			if (builders.TryGetValue(DbObjectType.Unknown, out builder))
			{
				return builder;
			}

			throw new InvalidOperationException("Not registered a model builder for start page.");
		}

		/// <summary>
		/// Unlike Build, this returns null when no builder is registered for the type instead of
		/// throwing.
		/// </summary>
		public IModelBuilder GetBuilder(DbObjectType dbObjectType)
		{
			IModelBuilder modelBuilder;
			builders.TryGetValue(dbObjectType, out modelBuilder);
			return modelBuilder;
		}
	}
}
