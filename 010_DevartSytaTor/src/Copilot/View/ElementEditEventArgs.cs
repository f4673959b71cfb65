/*
 * Event data that pairs an accordion element with a new string value for it; both are set once by
 * the constructor and exposed read-only.
 */
using System;

namespace Devart.SytaTor.Copilot.View {
    public class ElementEditEventArgs : EventArgs {
        private readonly DevExpress.XtraBars.Navigation.AccordionControlElement _element;
        private readonly string _newValue;

        public ElementEditEventArgs(DevExpress.XtraBars.Navigation.AccordionControlElement element, string newValue) {
            this._element = element;
            this._newValue = newValue;
        }

        public DevExpress.XtraBars.Navigation.AccordionControlElement Element => this._element;
        public string NewValue => this._newValue;
    }
}
