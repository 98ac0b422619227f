/*
 * Serializable snapshot of a view model's main-button label and enabled state for the script. The
 * values are filled only when Update copies them from the view model, so until then they hold
 * their defaults, null and false.
 */
using System;
using System.Runtime.Serialization;

using Util;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm
{
    [JsDataClass]
    [DataContract(Name = "ViewModelUpdateInfo")]
    class ViewModelUpdateInfo
    {
        private readonly MCJsViewModel _vm;

        public ViewModelUpdateInfo(MCJsViewModel vm)
        {
            Check.ArgumentNotNull(vm, "vm");
            _vm = vm;
        }

        protected MCJsViewModel ViewModel
        {
            get { return _vm; }
        }

        public virtual void Update()
        {
            MainButtonLabel = _vm.GetMainButtonLabel();
            IsMainButtonEnabled = _vm.IsMainButtonEnabled;
        }

        [DataMember(Name = "mainButtonLabel")]
        public String MainButtonLabel { get; private set; }

        [DataMember(Name = "isMainButtonEnabled")]
        public Boolean IsMainButtonEnabled { get; private set; }
    }
}
