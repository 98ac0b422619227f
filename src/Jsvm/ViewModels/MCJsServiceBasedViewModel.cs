/*
 * Gives script-facing view models access to the service they present. GetServiceState maps the
 * service's state to the JS enum, and the getServiceState script method returns that value's name
 * as a string. The update-info class copies the same name into the serialized serviceState member
 * every time it updates, after the base update data.
 */
using System;
using System.Runtime.Serialization;

using McModel.LiteModel;

using MonoMac.Foundation;

using Util;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm.ViewModels
{
    //////////////////////////////////////////////////////////////////////////
    // MCJsServiceBasedViewModel
    [JsClass("JsServiceBasedViewModel")]
    public abstract class MCJsServiceBasedViewModel : MCJsViewModel
    {
        private readonly ServiceBase _service;

        protected MCJsServiceBasedViewModel(ViewModelSwitcher switcher, ServiceBase service, ViewModelType type)
            : base(switcher, type)
        {
            Check.ArgumentNotNull(service, "service");
            _service = service;
        }

        public ServiceBase Service
        {
            get { return _service; }
        }

        public JsServiceState GetServiceState()
        {
            // The three known states map one to one. Any other value is logged as an error
            // together with the view-model type and reported as Undefined.
            switch (Service.State)
            {
                case ServiceState.Reset:
                    return JsServiceState.Reset;
                case ServiceState.Updating:
                    return JsServiceState.Updating;
                case ServiceState.Completed:
                    return JsServiceState.Completed;
            }
            GUILogger.Error(String.Format("Failed to get service state. View-model type: {0}.", Type));
            return JsServiceState.Undefined;
        }

        //////////////////////////////////////////////////////////////////////
        // JS API

        [JsMethod("getServiceState", ReturnType = typeof(JsServiceState))]
        private NSString Js_GetState()
        {
            // Scripts receive the enum member name, such as Updating, converted to an NSString.
            return (NSString)GetServiceState().ToString();
        }
    }

    //////////////////////////////////////////////////////////////////////////
    // ServiceBasedViewModelUpdateInfo
    [JsDataClass(null)]
    [DataContract(Name = "ServiceBasedViewModelUpdateInfo")]
    internal abstract class ServiceBasedViewModelUpdateInfo : ViewModelUpdateInfo
    {
        protected ServiceBasedViewModelUpdateInfo(MCJsServiceBasedViewModel vm)
            : base(vm)
        {
        }

        protected MCJsServiceBasedViewModel ViewModel
        {
            // The constructor only accepts an MCJsServiceBasedViewModel, so this cast matches the
            // view model that was passed in.
            get { return (MCJsServiceBasedViewModel)base.ViewModel; }
        }

        public override void Update()
        {
            base.Update();
            // The base data is refreshed first, then the state name is re-read from the service,
            // so each update carries the state as of that call.
            CurrentServiceState = ViewModel.GetServiceState().ToString();
        }

        [DataMember(Name = "serviceState")]
        public String CurrentServiceState
        {
            get; private set;
        }
    }
}
