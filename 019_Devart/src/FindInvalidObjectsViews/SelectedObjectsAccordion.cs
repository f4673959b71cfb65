/*
 * Accordion that lists database model objects as flat items under a single group whose header is
 * hidden. Assigning Data moves the StructureChanged subscription to the new source and rebuilds
 * the items. Each later structure change runs SyncElements, which compares the collection against
 * elementsByObject: existing elements are reused, new ones are created and missing ones are
 * removed. The remove button and the Delete key only set an object's Selected flag to false. The
 * displayed list changes when the data source next raises StructureChanged.
 */
namespace FindInvalidObjectsViews
{
    using DevExpress.Skins;
    using DevExpress.Utils;
    using DevExpress.Utils.Svg;
    using DevExpress.Utils.Win;
    using DevExpress.XtraBars.Navigation;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.ViewInfo;
    using Devart.ComponentModel.Data;
    using Devart.SytaTor.FindInvalidObjects;
    using Devart.SytaTor.FindInvalidObjects.Model;
    using Devart.Shell;
    using Devart.Shell.Common.Utils;
    using Devart.Windows.Forms.Utils;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    internal partial class SelectedObjectsAccordion : AccordionControl, IFormSubstitute
    {
        private class SelectedObjectsViewInfo : AccordionControlViewInfo
        {
            public SelectedObjectsViewInfo(AccordionControl control) : base(control)
            {
            }

            /// <summary>
            /// On each call, the left content margin of the base header skin element is set to 10
            /// pixels, scaled by WinUtils.Scale.
            /// </summary>
            protected override SkinElement GetHeaderSkinElement(ElementStyle style, bool isHovered)
            {
                SkinElement element = base.GetHeaderSkinElement(style, isHovered);
                element.ContentMargins.Left = global::Devart.Shell.Common.Utils.WinUtils.Scale(10);
                return element;
            }
        }

        /// <summary>
        /// Created by CreateElement when the control has no elements yet; null until the first
        /// object is added.
        /// </summary>
        private AccordionControlElement groupElement;

        private Devart.ComponentModel.Data.IDataSource dataSource;

        private ICollection<DatabaseModelObject> objects;

        /// <summary>
        /// Maps each displayed object to its element; SyncElements treats its keys as the previous
        /// state when comparing.
        /// </summary>
        private readonly Dictionary<DatabaseModelObject, AccordionControlElement> elementsByObject = new Dictionary<DatabaseModelObject, AccordionControlElement>();

        /// <summary>
        /// Computed once in the static constructor; false when no shell is available.
        /// </summary>
        private static readonly bool isSsmsHost;

        static SelectedObjectsAccordion()
        {
            IShell shell = Devart.Shell.ServiceManager.Shell;
            bool result;
            if (shell == null)
            {
                result = false;
            }
            else
            {
                result = shell.IdeType == IdeType.Ssms;
            }
            isSsmsHost = result;
        }

        public SelectedObjectsAccordion()
        {
            base.ScrollBarMode = DevExpress.XtraBars.Navigation.ScrollBarMode.Default;
            base.ShowGroupExpandButtons = false;
            if (ServiceManager.Images != null)
            {
                Images = ServiceManager.Images.ImageList;
            }
            base.ToolTipController = new DToolTipController();
            base.ToolTipController.GetActiveObjectInfo += new ToolTipControllerGetActiveObjectInfoEventHandler(OnToolTipGetActiveObjectInfo);
        }

        protected override void Dispose(bool disposing)
        {
            // Detaches from the data source so later structure changes no longer call into this
            // control, and disposes the tooltip controller created in the constructor.
            if (disposing)
            {
                if (dataSource != null)
                {
                    dataSource.StructureChanged -= new EventHandler(OnDataStructureChanged);
                }
                base.ToolTipController.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// data source
        /// </summary>
        public Devart.ComponentModel.Data.IDataSource Data
        {
            get { return dataSource; }
            set
            {
                // Assigning the same instance does nothing. A new value must be non-null, and its
                // DataSource must be an ICollection<DatabaseModelObject>, or the cast or
                // dereference throws.
                if (dataSource != value)
                {
                    if (dataSource != null)
                    {
                        dataSource.StructureChanged -= new EventHandler(OnDataStructureChanged);
                    }
                    dataSource = value;
                    objects = (ICollection<DatabaseModelObject>)dataSource.DataSource;
                    // Emptying both the group and the map makes SyncElements treat every object as
                    // new, so all elements are recreated for the new source.
                    groupElement?.Elements.Clear();
                    elementsByObject.Clear();
                    SyncElements();
                    if (KeyNavHelper.SelectedElement != null && !groupElement.Elements.Contains(KeyNavHelper.SelectedElement))
                    {
                        KeyNavHelper.SelectedElement = GetFirstElement();
                    }
                    dataSource.StructureChanged += new EventHandler(OnDataStructureChanged);
                }
            }
        }

        /// <summary>
        /// is form created
        /// </summary>
        public bool FormIsCreated
        {
            // Under SSMS both properties always report true, whether or not the control is placed
            // on a Form.
            get { return isSsmsHost || FindForm() != null; }
        }

        /// <summary>
        /// is form handle created
        /// </summary>
        public bool FormIsHandleCreated
        {
            get { return isSsmsHost || (FindForm()?.IsHandleCreated ?? false); }
        }

        protected override BaseStyleControlViewInfo CreateViewInfo()
        {
            return new SelectedObjectsViewInfo(this);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Left is swallowed entirely. Up is swallowed when the first item is already selected,
            // so the selection cannot move above the top.
            if (e.KeyCode == Keys.Left)
            {
                return;
            }

            if (e.KeyCode == Keys.Up)
            {
                if (groupElement != null && GetFirstElement() == KeyNavHelper.SelectedElement)
                {
                    return;
                }
            }
            else if (e.KeyCode == Keys.Delete && KeyNavHelper.SelectedElement != null)
            {
                ((DatabaseModelObject)KeyNavHelper.SelectedElement.Tag).Selected = false;
            }

            base.OnKeyDown(e);
        }

        /// <summary>
        /// Example: the map holds A and B, and the collection now holds B and C. removed starts as
        /// {A, B}. B is found and kept, C is not found and gets a new element, and A is left over,
        /// so its element is taken out of the group. New elements are appended to the end of the
        /// group, so display order follows insertion order, not collection order.
        /// </summary>
        private void SyncElements()
        {
            // The finally block guarantees EndUpdate even if creating or removing an element
            // throws.
            BeginUpdate();
            try
            {
                HashSet<DatabaseModelObject> removed = new HashSet<DatabaseModelObject>(elementsByObject.Keys);
                foreach (DatabaseModelObject item in objects)
                {
                    if (!removed.Remove(item))
                    {
                        elementsByObject.Add(item, CreateElement(item));
                    }
                }
                foreach (DatabaseModelObject item in removed)
                {
                    // groupElement is non-null here, because every key in the map came from
                    // CreateElement, which creates the group first.
                    groupElement.Elements.Remove(elementsByObject[item]);
                    elementsByObject.Remove(item);
                }
                // If the keyboard selection points to an element that is no longer in the group,
                // it moves to the first item, or to null when the group is empty.
                if (KeyNavHelper.SelectedElement != null && !groupElement.Elements.Contains(KeyNavHelper.SelectedElement))
                {
                    KeyNavHelper.SelectedElement = GetFirstElement();
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        private AccordionControlElement GetFirstElement()
        {
            AccordionControlElement group = groupElement;
            if (group == null)
            {
                return null;
            }

            return group.Elements.FirstOrDefault();
        }

        private AccordionControlElement CreateElement(DatabaseModelObject item)
        {
            // The first item added to an empty control also creates the single container group.
            // Every later item goes into that same group.
            if (base.Elements.Count == 0)
            {
                groupElement = new AccordionControlElement
                {
                    Text = "group",
                    HeaderVisible = false
                };
                base.Elements.Add(groupElement);
            }
            AccordionControlElement element = new AccordionControlElement
            {
                Style = ElementStyle.Item,
                ImageIndex = ServiceManager.Images.GetImageIndex(1006, SkinColors.Black),
                Text = item.Name,
                Name = item.Name,
                Tag = item
            };
            element.Appearance.Normal.TextOptions.Trimming = Trimming.EllipsisCharacter;
            element.Appearance.Normal.TextOptions.WordWrap = WordWrap.NoWrap;
            element.Appearance.Normal.TextOptions.HAlignment = HorzAlignment.Near;
            element.Appearance.Hovered.TextOptions.Trimming = Trimming.EllipsisCharacter;
            element.Appearance.Hovered.TextOptions.WordWrap = WordWrap.NoWrap;
            element.Appearance.Pressed.TextOptions.Trimming = Trimming.EllipsisCharacter;
            element.Appearance.Pressed.TextOptions.WordWrap = WordWrap.NoWrap;
            // The button keeps the object in its own Tag, and the Click handler reads it back
            // through e.Item.Tag.
            AccordionContextButton removeButton = new AccordionContextButton
            {
                Tag = item,
                Visibility = ContextItemVisibility.Auto,
                ImageOptions = { Image = ServiceManager.Images.GetImage(4304, SkinColors.Black) }
            };
            removeButton.Click += delegate(object sender, ContextItemClickEventArgs e)
            {
                ((DatabaseModelObject)e.Item.Tag).Selected = false;
            };
            element.ContextButtons.Add(removeButton);
            groupElement.Elements.Add(element);
            return element;
        }

        private void OnDataStructureChanged(object sender, EventArgs e)
        {
            SyncElements();
        }
    }
}
