/*
 * Turns database connections into documentation models. One repository controller per connection
 * loads its server, the shared director builds a combined server document, and selected root
 * models are later described, built, linked by dependencies and copied back into the caller's
 * tree. The controllers and serverNames arrays are parallel and indexed by connection.
 * CreateControllers must run before DescribeServersAsync, which fills serverNames, which
 * DescribeAsync then uses to pick each model's controller. Load and build failures are reported
 * through ErrorOccurred rather than thrown, while cancellation is rethrown, after repositories are
 * released where the code does so.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Devart.SytaTor.Documenter;
using Devart.Shell;

namespace App.Describer {
  internal sealed class DescriberController {
    private Devart.Shell.IIocContainer container;
    private App.ObjectRepository.ObjectRepositoryController[] controllers;
    /// <summary>
    /// Parallel to controllers. null marks a connection whose load failed and string.Empty a
    /// successful load; once the server document is built, an entry holds that server's name, which
    /// FindController matches.
    /// </summary>
    private string[] serverNames;
    private Devart.SytaTor.Documenter.DocModelDirector director;
    /// <summary>
    /// Raised with load, build or dependency failures that are reported without aborting the rest
    /// of the run; with no subscribers they are dropped.
    /// </summary>
    public EventHandler<Devart.Shell.EventArgs<Exception>> ErrorOccurred;

    /// <summary>
    /// One entry per root model: Model is a working copy of Root, and Controller and DbObject are
    /// set only for models that still needed loading.
    /// </summary>
    private struct ModelInfo {
      public Devart.SytaTor.Documenter.IDocModel Model;
      public App.ObjectRepository.ObjectRepositoryController Controller;
      public Devart.SytaTor.IDbObjectModel DbObject;
      public Devart.SytaTor.Documenter.IDocModel Root;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public DescriberController(Devart.Shell.IIocContainer container, Devart.SytaTor.ITextCache textCache) {
      this.container = container;
      // Resolved once with the text cache and shared by server building, object building and
      // dependency builder lookup.
      director = this.container.Resolve<Devart.SytaTor.Documenter.DocModelDirector>(textCache);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DisposeControllers() {
      // Needs CreateControllers to have run first, or controllers is still null.
      for (int i = 0; i < controllers.Length; i++) {
        controllers[i].Dispose();
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CreateControllers(Devart.SytaTor.IDataConnection[] connections) {
      controllers = new App.ObjectRepository.ObjectRepositoryController[connections.Length];
      // Entries start as null, so FindController matches nothing until DescribeServersAsync
      // records names.
      serverNames = new string[connections.Length];
      for (int i = 0; i < connections.Length; i++) {
        controllers[i] = new App.ObjectRepository.ObjectRepositoryController(container, connections[i].ConnectionSupport);
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public async Task<Devart.SytaTor.Documenter.DocModel> DescribeServersAsync
    (Devart.SytaTor.Documenter.IIncludedSection includedSection, Devart.SytaTor.Repository.IProgress[] progress) {
      Devart.SytaTor.Repository.IProgress[] progressItems;
      int index;
      Task<Devart.SytaTor.IDbObjectModel>[] tasks;
      Devart.SytaTor.Documenter.DocModel result;

      Devart.Shell.Guard.ArgumentNotNull(progress, "progress");
      // Progress reporters pair with connections by index, so a count mismatch is rejected before
      // any load starts.
      if (progress.Length != controllers.Length) {
        throw new InvalidOperationException();
      }

      tasks = new Task<Devart.SytaTor.IDbObjectModel>[controllers.Length];

      // Receiving IDbObjectModel
      progressItems = progress;
      result = null;
      for (index = 0; index < controllers.Length; ++index) {
        // All server loads are started before any is awaited, so they run concurrently.
        tasks[index] = controllers[index].LoadServerAsync(progressItems[index]);
      }
      // The continuation runs once every load has ended, whether it succeeded, faulted or was
      // canceled; anything thrown inside it, cancellation included, surfaces from this await.
      await Task.Factory.ContinueWhenAll(tasks, (completed) => {
        List<Devart.SytaTor.IDbObjectModel> serverObjects;
        foreach (Devart.SytaTor.Repository.IProgress item in progressItems) {
          item.StartProgress(Devart.SytaTor.DocumenterSR.Building);
        }

        serverObjects = new List<Devart.SytaTor.IDbObjectModel>(completed.Length);
        for (int i = 0; i < completed.Length; ++i) {
          Task<Devart.SytaTor.IDbObjectModel> loadTask;

          loadTask = completed[i];
          // Only successful loads feed the builder. With three connections where the second
          // faults, serverObjects holds two models and serverNames becomes "", null, "".
          if (loadTask.Status == TaskStatus.RanToCompletion) {
            serverNames[i] = string.Empty;
            serverObjects.Add(loadTask.Result);
          }
          else {
            serverNames[i] = null;
          }
        }
        result = director.Build(serverObjects);

        foreach (Devart.SytaTor.Repository.IProgress item in progressItems) {
          // Cancellation on any connection stops work after the costly build but before the
          // servers are annotated.
          item.CancellationToken.ThrowIfCancellationRequested();
        }

        IEnumerable<Devart.SytaTor.Documenter.IDocModel> servers = result.GetMemberValue<IEnumerable<Devart.SytaTor.Documenter.IDocModel>>("Servers");
        Devart.SytaTor.Documenter.SectionToInclude.SectionToIncludeUtils.ApplyObjectsIncluded(result.GetPropertyValue<Devart.SytaTor.Documenter.DocModel>("CoverPage"), includedSection);
        Devart.SytaTor.Documenter.SectionToInclude.SectionToIncludeUtils.ApplyObjectsIncluded(result.GetMemberValue<Devart.SytaTor.Documenter.DocModel>("Servers"), includedSection);
        index = 0;

        foreach (Devart.SytaTor.Documenter.IDocModel server in servers) {
          // Built servers are paired with connections by skipping null entries, which relies on
          // the servers coming back in serverObjects order; in the example above the two servers
          // map to indexes 0 and 2.
          while (serverNames[index] == null) { index++; }       // Skipping faulted connections
          progress[index].CancellationToken.ThrowIfCancellationRequested();
          if (serverNames[index] != null) {
            // Recording the built name lets FindController map a model's server back to this
            // connection's controller.
            serverNames[index] = server.Name;
          }
          // Tags the server with its connection's id so it can be traced to the data connection
          // later.
          server.AddProperty(new Devart.SytaTor.Documenter.Property("ConnectionName", controllers[index].DataConnection.DataConnection.Id, false));
          Devart.SytaTor.Documenter.SectionToInclude.SectionToIncludeUtils.ApplyObjectsIncluded(server, includedSection);
          Devart.SytaTor.Documenter.SectionToInclude.SectionToIncludeUtils.ApplyDatabaseObjectsIncluded(server, includedSection);
          // The post-increment moves on to the next connection for the next server.
          progress[index++].FinishProgress();
        }
      });

      // Checked after the build: a faulted load is reported with its inner exception's message and
      // the partial result is still returned, while a canceled load aborts the call.
      for (int i = 0; i < controllers.Length; ++i) {
        Task<Devart.SytaTor.IDbObjectModel> task;

        task = tasks[i];
        if (task.IsFaulted && task.Exception != null) {
          OnErrorOccurred(new Devart.SytaTor.Documenter.DocumenterException(string.Format(Devart.SytaTor.DocumenterSR.ErrorServerDescribe, new object[] { task.Exception.InnerException.Message }), task.Exception));
        }
        else if (task.IsCanceled) {
          throw new OperationCanceledException();
        }
      }

      return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public async Task DescribeAsync(Devart.SytaTor.Documenter.IDocModel[] rootModels, Devart.SytaTor.Documenter.IIncludedSection includedSection, Devart.SytaTor.Repository.IProgress progress) {
      ModelInfo[] models;
      Dictionary<string, IList<Devart.SytaTor.Documenter.IDocModel>> modelsByServer;

      Devart.Shell.Common.Tracer.WriteInfoLine("DescriberController.DescribeAsync started");

      // Grouping by server name means each server's controller is looked up once.
      modelsByServer = new Dictionary<string, IList<Devart.SytaTor.Documenter.IDocModel>>(rootModels.Length);
      for (int i = 0; i < rootModels.Length; ++i) {
        Devart.SytaTor.Documenter.IDocModel rootModel;
        string serverName;
        IList<Devart.SytaTor.Documenter.IDocModel> serverModels;

        rootModel = rootModels[i];
        // Already described models only tick the progress here; they are still grouped and copied
        // below but never loaded again.
        if (IsDescribed(rootModel)) {
          progress.StartProgress(string.Empty);
          progress.FinishProgress();
        }

        serverName = rootModel.GetServer().Name;
        if (modelsByServer.ContainsKey(serverName)) {
          modelsByServer[serverName].Add(rootModel);
        }
        else {
          serverModels = new List<Devart.SytaTor.Documenter.IDocModel>();
          serverModels.Add(rootModel);
          modelsByServer[serverName] = serverModels;
        }
      }

      // Filled in server-group order, not rootModels order; each entry keeps its Root, so later
      // steps do not depend on matching positions.
      models = new ModelInfo[rootModels.Length];

      try {                                     // OperationCanceledException is transit
        int modelIndex;

        modelIndex = 0;
        foreach (KeyValuePair<string, IList<Devart.SytaTor.Documenter.IDocModel>> kvp in modelsByServer) {
          App.ObjectRepository.ObjectRepositoryController controller;

          // Throws ArgumentException for a server name no connection recorded, so
          // DescribeServersAsync must have run first.
          controller = FindController(kvp.Key);
          foreach (Devart.SytaTor.Documenter.IDocModel model in kvp.Value) {
            // Building works on this copy, so the caller's model is only changed later in
            // ApplyModels.
            models[modelIndex].Model = new Devart.SytaTor.Documenter.DocModel(model.ObjectType);
            models[modelIndex].Root = model;
            ((Devart.SytaTor.Documenter.DocModel)model).CopyTo((Devart.SytaTor.Documenter.DocModel)models[modelIndex].Model);

            if (!IsDescribed(model)) {
              models[modelIndex].Controller = controller;
              // Loads are awaited one at a time. Controller is set only when a load happens, and
              // ReleaseRepositories uses that to decide what to release.
              models[modelIndex].DbObject = await controller.DescribeAsync(model.Name, Devart.SytaTor.DbObjectType.FromString(model.ObjectType), progress);
            }

            ++modelIndex;
            progress.CancellationToken.ThrowIfCancellationRequested();
          }
        }

        if (modelsByServer.Count == 0) {
          models = new ModelInfo[0];
        }

      }
      catch (OperationCanceledException) {
        // Releases repositories held by the loads done so far before passing the cancellation on.
        ReleaseRepositories(models);
        throw;
      }

      Devart.SytaTor.Documenter.DocumenterException error = null;

      // Reading and building models
      await Task.Factory.StartNew(() => {
        // Runs on a worker task. error is passed by ref out of the lambda and holds the last
        // failure. Dependencies and applying run only if no earlier stage failed, and repositories
        // are released in either case.
        BuildModels(models, progress, ref error);
        if (error == null) {
          BuildDependencies(models, progress, ref error);
        }
        ReleaseRepositories(models);
        if (error == null) {
          ApplyModels(models, rootModels, includedSection, progress);
        }
      });

      // Reported after the worker ends, so a build failure does not fault this task.
      if (error != null) {
        OnErrorOccurred(error);
      }

      progress.CancellationToken.ThrowIfCancellationRequested();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ApplyModels(ModelInfo[] models, Devart.SytaTor.Documenter.IDocModel[] rootModels, Devart.SytaTor.Documenter.IIncludedSection includedSection, Devart.SytaTor.Repository.IProgress progress) {
      if (progress != null) {
        progress.StartProgress(Devart.SytaTor.DocumenterSR.Processing);
      }

      try {
        for (int count = 0; count < models.Length; count++) {
          progress.CancellationToken.ThrowIfCancellationRequested();
          // Each entry keeps the root model it was copied from, so the order of models does not
          // need to match rootModels.
          if (IsDescribed(models[count].Model)) {
            // CopyTo overwrites the root, so the caller's Included flag is saved and restored
            // around it.
            bool flag = ((Devart.SytaTor.Documenter.DocModel)models[count].Root).Included;
            ((Devart.SytaTor.Documenter.DocModel)models[count].Model).CopyTo((Devart.SytaTor.Documenter.DocModel)models[count].Root);
            ((Devart.SytaTor.Documenter.DocModel)models[count].Root).Included = flag;
          }

          // Inclusion rules are applied to every root, described in this run or not; property
          // rules use the owner of the model's server.
          Devart.SytaTor.Documenter.SectionToInclude.SectionToIncludeUtils.ApplyObjectsIncluded(models[count].Root, includedSection);
          Devart.SytaTor.Documenter.SectionToInclude.SectionToIncludeUtils.ApplyPropertiesIncluded(models[count].Root.GetServer().Owner, models[count].Model, includedSection);
        }
      }
      finally {
        if (progress != null) {
          progress.FinishProgress();
        }
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void BuildModels(ModelInfo[] models, Devart.SytaTor.Repository.IProgress progress, ref Devart.SytaTor.Documenter.DocumenterException error) {
      if (progress != null) {
        progress.StartProgress(Devart.SytaTor.DocumenterSR.Building);
      }
      try {
        for (int i = 0; i < models.Length; ++i) {
          try {
            progress.CancellationToken.ThrowIfCancellationRequested();

            // Models described in an earlier run keep the copy made in DescribeAsync.
            if (IsDescribed(models[i].Model)) {
              continue;
            }

            // Decryption happens before building so the builder sees the readable source.
            DecryptSource(models[i].Controller.DataConnection, models[i].DbObject);
            Devart.SytaTor.Documenter.DocModel model;
            Devart.SytaTor.Documenter.IDocModel owner;
            model = (Devart.SytaTor.Documenter.DocModel)models[i].Model;
            // The owner is saved because CopyTo writes the freshly built model over the working
            // copy; the saved owner is written back afterwards.
            owner = model.Owner;
            ((Devart.SytaTor.Documenter.DocModel)director.Build(models[i].DbObject, model.Owner, new Devart.SytaTor.Documenter.BuilderContext(container, models[i].Controller.DataConnection))).CopyTo(model);
            model.GetProperty("Owner").Value = owner;
          }
          catch (OperationCanceledException) {
            ReleaseRepositories(models);
            throw;
          }
          catch (Exception exc) {
            error = new Devart.SytaTor.Documenter.DocumenterException(string.Format((IFormatProvider)CultureInfo.CurrentCulture, Devart.SytaTor.DocumenterSR.ErrorDescribeDatabaseModel, new object[] { models[i].Model.Name }), exc, models[i].Model.Name);
            progress.SetMessage(error);
          }
        }
      }
      finally {
        if (progress != null) {
          progress.FinishProgress();
        }
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void BuildDependencies(ModelInfo[] models, Devart.SytaTor.Repository.IProgress progress, ref Devart.SytaTor.Documenter.DocumenterException error) {
      if (progress != null) {
        progress.StartProgress(Devart.SytaTor.DocumenterSR.Building);
      }
      try {
        Dictionary<Devart.SytaTor.DbObjectType, IEnumerable<Devart.SytaTor.Documenter.IDocModel>> modelsByType;

        // First pass: each undescribed model gets its own dependencies built, is marked Described
        // and is grouped by object type. Second pass: each type's builder links models across the
        // whole grouped set.
        modelsByType = new Dictionary<Devart.SytaTor.DbObjectType, IEnumerable<Devart.SytaTor.Documenter.IDocModel>>(models.Length);
        for (int i = 0; i < models.Length; ++i) {
          progress.CancellationToken.ThrowIfCancellationRequested();

          if (!IsDescribed(models[i].Model)) {
            Devart.SytaTor.Documenter.DependeciesBuilder dependenciesBuilder = this.container.Resolve<Devart.SytaTor.Documenter.DependeciesBuilder>();
            try {
              dependenciesBuilder.Build(models[i].DbObject, models[i].Model, models[i].Model.Name, models[i].Controller.DataConnection);
              // Only models reaching this point count as described, and only those are copied back
              // in ApplyModels.
              models[i].Model.AddProperty(new Devart.SytaTor.Documenter.Property("Described", true, false));
              if (!modelsByType.Keys.Contains(models[i].DbObject.Type)) {
                modelsByType[models[i].DbObject.Type] = new List<Devart.SytaTor.Documenter.DocModel>();
              }
              ((List<Devart.SytaTor.Documenter.DocModel>)modelsByType[models[i].DbObject.Type]).Add((Devart.SytaTor.Documenter.DocModel)models[i].Model);
            }
            catch (Devart.SytaTor.Documenter.DocumenterException exc) {
              // Only a DocumenterException is caught here; the model is then neither marked nor
              // grouped, so it takes no part in cross-linking.
              error = new Devart.SytaTor.Documenter.DocumenterException(string.Format((IFormatProvider)CultureInfo.CurrentCulture, Devart.SytaTor.DocumenterSR.ErrorDescribeDependecies, new object[] { models[i].Model.Name }), exc, models[i].Model.Name);
              progress.SetMessage(error);
            }
          }
        }

        // Runs only after every model is grouped, so a model can link to ones later in the array.
        foreach (Devart.SytaTor.DbObjectType objectType in modelsByType.Keys) {
          var builder = this.director.GetBuilder(objectType);
          foreach (Devart.SytaTor.Documenter.DocModel model in modelsByType[objectType]) {
            builder.BuildDependencies(model, modelsByType);
          }
        }
      }
      catch (OperationCanceledException) {
        ReleaseRepositories(models);
        throw;
      }
      finally {
        if (progress != null) {
          progress.FinishProgress();
        }
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ReleaseRepositories(ModelInfo[] models) {
      for (int i = 0; i < models.Length; ++i) {
        if (models[i].Controller != null) {
          // Only models that were loaded in this run hold a repository.
          models[i].Controller.ReleaseRepository();
        }
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void DecryptSource(Devart.SytaTor.IDataConnectionSupport connectionSupport, Devart.SytaTor.IDbObjectModel sourceObject) {
      // Decryption is optional; with no registered decryptor the source is left as loaded.
      if (!container.IsRegistered<Devart.SytaTor.Documenter.ISourceDecryptor>()) {
        return;
      }
      container.Resolve<Devart.SytaTor.Documenter.ISourceDecryptor>().Decrypt(connectionSupport, sourceObject);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool IsDescribed(Devart.SytaTor.Documenter.IDocModel model) {
      // Only the property's presence counts, not its value: a Described property set to false
      // still counts as described.
      return model.GetProperty("Described") != null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private App.ObjectRepository.ObjectRepositoryController FindController(string serverName) {
      for (int i = 0; i < serverNames.Length; ++i) {
        // Ordinal, exact comparison; null entries for failed loads never match a non-null name,
        // and the first match wins.
        if (string.Equals(serverNames[i], serverName, StringComparison.Ordinal)) {
          return controllers[i];
        }
      }
      throw new ArgumentException("Cannot find repository controller for " + serverName);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnErrorOccurred(Exception exception) {
      ErrorOccurred?.Invoke(this, new Devart.Shell.EventArgs<Exception>(exception));
    }
  }
}
