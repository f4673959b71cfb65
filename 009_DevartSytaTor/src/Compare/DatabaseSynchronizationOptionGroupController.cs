/*
 * Option-group controller for database synchronization options that returns null for names,
 * display texts and descriptions and passes values straight through to the group.
 * AffectedFileReadOnly is the only option with conditions. It is enabled when the metadata
 * provider is file-based, and visible when that provider exists, is file-based and the group's
 * synchronization type is Live. The provider is taken from the context, which must be an
 * IStorageSynchronization.
 */
using System.Collections.Generic;
using Devart.SytaTor;
using Devart.SytaTor.Interfaces;
using Devart.ComponentModel;
using Devart.Shell;

namespace Devart.SytaTor.Compare
{
    public class DatabaseSynchronizationOptionGroupController : IOptionGroupController
    {
        public virtual string GetName(object context, IOptionGroup group, string name) {
            return null;
        }
        public virtual string GetDisplayText(object context, IOptionGroup group, string name) {
            return null;
        }
        public virtual string GetDescription(object context, IOptionGroup group, string name) {
            return null;
        }
        public virtual bool IsEnabled(object context, IOptionGroup group, string name) {
            var result = true;
            if (name == "AffectedFileReadOnly")
                result = GetMetadataProvider(context).Type == StorageTypes.File;
            return result;
        }
        public virtual bool IsVisible(object context, IOptionGroup group, string name) {
            var result = true;
            if (name == "AffectedFileReadOnly") {
                var provider = GetMetadataProvider(context);
                // The group cast requires this controller to be used with a
                // DatabaseSynchronizationOptionGroup.
                result = provider != null && provider.Type == StorageTypes.File &&
                    ((DatabaseSynchronizationOptionGroup)group).SynchronizeType == SynchronizeType.Live;
            }
            return result;
        }
        public virtual bool HasSpecialEditor(object context, IOptionGroup group, string name) {
            return false;
        }
        public virtual object GetValue(object context, IOptionGroup group, string name) {
            return group.GetValue(name);
        }
        public virtual object GetDefaultValue(object context, IOptionGroup group, string name) {
            // For these three options the reported default is the current value, not the group's
            // stored default.
            if (name == "SynchronizeType" || name == "SynchronizationEditorFileName" || name == "SynchronizationFileName")
                return group.GetValue(name);
            else
                return group.GetDefaultValue(name);
        }
        public virtual bool SetValue(object context, IOptionGroup group, string name, object value, IList<string> optionsToRefresh) {
            // The value is written without checks, the change is always reported as accepted, and
            // optionsToRefresh is left untouched.
            group.SetValue(name, value);
            return true;
        }
        public virtual bool Edit(object context, IOptionGroup group, string name, IList<string> optionsToRefresh) {
            return false;
        }
        public virtual bool OnValueChanging(object context, IOptionGroup group, string name, object newValue, IList<string> optionsToRefresh) {
            return true;
        }
        protected static IMetadataProvider GetMetadataProvider(object context) {
            var source = (IStorageSynchronization)context;
            // When SourceToTargetDirection is set the target's provider is used, otherwise the
            // source's.
            return source.SourceToTargetDirection ? source.TargetProvider : source.SourceProvider;
        }
    }
}
