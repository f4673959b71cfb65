/*
 * Base control for the search-option views, offering hooks that subclasses override:
 * UpdateControls, OnReady, OnLeave, DisplayText, BestWidth and IsAllowed. By default these do
 * nothing, return an empty string, return the current width and return true. The shared canApply
 * flag lets a subclass mark pending changes for OnLeave.
 */
using Devart.Shell.Controls;

namespace Devart.SytaTor.SqlSearch.View
{
	public partial class TypeViewBase: ScalableControl
	{
		public TypeViewBase()
		{
			InitializeComponent();
		}

        protected const string delimeter = "; ";
        protected bool canApply;

        public virtual void UpdateControls() { }
        public virtual void OnReady(){ }
        public virtual void OnLeave(){ }

        public virtual string DisplayText
        {
            get
            {
                return string.Empty;
            }
        }

        public virtual int BestWidth
        {
            get 
            { 
                return this.Width; 
            }
        }

        public virtual bool IsAllowed
        {
            get
            {
                return true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }
	}
}
