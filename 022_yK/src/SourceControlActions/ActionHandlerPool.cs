using System;
using System.Collections.Generic;
using Devart.ComponentModel;
using Devart.SytaTor;

namespace SourceControlActions
{
	/// <summary>
	/// Provides container for source control handler instances.
	/// </summary>
	internal class ActionHandlerPool : IDisposable
	{
		/// <summary>
		/// One pool slot. The handler is created lazily on first acquire and kept for reuse
		/// afterwards.
		/// </summary>
		private class HandlerEntry
		{
			private SourceControlOperations.SourceControlTask handler;

			private Type handlerType;

			private bool inUse;

			public SourceControlOperations.SourceControlTask GetHandler()
			{
				return handler;
			}

			public void SetHandler(SourceControlOperations.SourceControlTask value)
			{
				handler = value;
			}

			public Type GetHandlerType()
			{
				return handlerType;
			}

			public void SetHandlerType(Type value)
			{
				handlerType = value;
			}

			public bool IsInUse()
			{
				return inUse;
			}

			public void SetInUse(bool value)
			{
				inUse = value;
			}
		}

		private SourceControlOperations.LinkWizardModel model;

		private Devart.SytaTor.SourceControl.Committing.CommitContext controller;

		private object syncRoot;

		/// <summary>
		/// Each command type maps to a fixed array of slots, so at most that many handlers of the
		/// type can be in use at once.
		/// </summary>
		private Dictionary<SourceControlOperations.SourceControlTaskType, HandlerEntry[]> entries;

		public ActionHandlerPool(SourceControlOperations.LinkWizardModel model, Devart.SytaTor.SourceControl.Committing.CommitContext controller)
		{
			this.model = model;
			this.controller = controller;
			entries = new Dictionary<SourceControlOperations.SourceControlTaskType, HandlerEntry[]>();
			syncRoot = new object();
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			// Once entries is null, a second Dispose is a no-op. Handlers never created are
			// skipped.
			if (!disposing || entries == null)
			{
				return;
			}
			lock (syncRoot)
			{
				foreach (HandlerEntry[] value in entries.Values)
				{
					for (int i = 0; i < value.Length; i++)
					{
						if (value[i].GetHandler() != null)
						{
							value[i].GetHandler().Dispose();
						}
					}
				}
			}
			entries = null;
		}

		/// <summary>
		/// Registering the same command type twice throws. A count of zero registers a type whose
		/// Acquire always throws InvalidOperationException.
		/// </summary>
		public void Register(SourceControlOperations.SourceControlTaskType commandType, Type type, int count = 1)
		{
			Argument.VerifyNotNull<Type>(type, "type");
			// Register takes no lock, so registration is expected to finish before concurrent
			// Acquire calls start.
			if (entries.ContainsKey(commandType))
			{
				throw new ArgumentException(commandType.ToString());
			}
			HandlerEntry[] array = new HandlerEntry[count];
			for (int i = 0; i < count; i++)
			{
				HandlerEntry entry = new HandlerEntry();
				entry.SetHandlerType(type);
				array[i] = entry;
			}
			entries.Add(commandType, array);
		}

		/// <summary>
		/// Returns the first free slot's handler, creating it with (model, controller) if needed.
		/// Throws ArgumentException for an unregistered type and InvalidOperationException when
		/// every slot is busy.
		/// </summary>
		public SourceControlOperations.SourceControlTask Acquire(SourceControlOperations.SourceControlTaskType commandType)
		{
			if (!entries.ContainsKey(commandType))
			{
				throw new ArgumentException(commandType.ToString());
			}
			lock (syncRoot)
			{
				HandlerEntry[] array = entries[commandType];
				foreach (HandlerEntry entry in array)
				{
					if (!entry.IsInUse())
					{
						if (entry.GetHandler() == null)
						{
							// The handler type must have a constructor taking (SourceControlOperations.LinkWizardModel, Devart.SytaTor.SourceControl.Committing.CommitContext).
							entry.SetHandler((SourceControlOperations.SourceControlTask)Activator.CreateInstance(entry.GetHandlerType(), model, controller));
						}
						entry.SetInUse(true);
						return entry.GetHandler();
					}
				}
			}
			throw new InvalidOperationException(commandType.ToString());
		}

		/// <summary>
		/// Frees the slot holding this exact instance. Releasing a handler that is not in use
		/// throws, so a double release is caught.
		/// </summary>
		public void Release(SourceControlOperations.SourceControlTask handler)
		{
			lock (syncRoot)
			{
				foreach (HandlerEntry[] value in entries.Values)
				{
					for (int i = 0; i < value.Length; i++)
					{
						if (value[i].IsInUse() && value[i].GetHandler() == handler)
						{
							value[i].SetInUse(false);
							return;
						}
					}
				}
			}
			throw new InvalidOperationException();
		}
	}
}
