/*
 * Exposes license activation to script code. The script calls activateAsync with a fulfil
 * callback, a reject callback and a code. A null or undefined code is rejected at once with the
 * "code is required" text. Otherwise the arguments pass through the base class's Call helper,
 * typed by its generic arguments, into Activate. Activate hands the code to the application's
 * ActivateAsync and turns the reported result into either resolve or a reject carrying a
 * user-facing message.
 */
using System;
using MonoMac.Foundation;
using ApplicationFramework.Licensing;
using Util.Scripting.JavaScript;
using MacCleaner2.Resources;
using Util.MonoMac.WebKit;

namespace MacCleaner2.Jsvm
{
    [JsClass("JsActivationManager")]
    public class MCJsActivationManager : CNJsObject
    {
        private readonly MCJsApplication _app;

        public MCJsActivationManager(MCJsApplication app)
        {
            Util.Check.ArgumentNotNull(app, "app");

            _app = app;
        }

        /// <summary>
        /// Maps a failed activation result to its message. InvalidCode and RegistrationFailed share
        /// the invalid-code text, and ConnectionFailed gives the no-connection text. Any value not
        /// listed, ActivationOk included, falls through to the generic ActivationFailed text.
        /// </summary>
        private static string GetActivationFailedMessage(ActivationResult result)
        {
            switch (result)
            {
                case ActivationResult.InvalidCode:
                case ActivationResult.RegistrationFailed:
                    return ActivationManagerResources.InvalidActivationCode;
                case ActivationResult.LimitReached:
                {
                    return ActivationManagerResources.LimitReached;
                }
                case ActivationResult.ConnectionFailed:
                    return ActivationManagerResources.NoInternetConnection;
                default:
                    return ActivationManagerResources.ActivationFailed;
            }
        }

        private void Activate(Action resolve, Action<string> reject, string code)
        {
            // Each result the application reports triggers exactly one of the two callbacks:
            // resolve for ActivationOk, and reject with a mapped message for anything else.
            _app.ActivateAsync(
                code,
                (result) =>
                {
                    if (result == ActivationResult.ActivationOk)
                    {
                        resolve();
                    }
                    else
                    {
                        var errorMessage = GetActivationFailedMessage(result);
                        reject(errorMessage);
                    }
                });
        }

        [JsMethod("activateAsync:a1:a2:a3")]
        private void Js_Activate(
            [JsParameter("onFulfilled()", typeof(Action))] NSObject nsResolve,
            [JsParameter("onRejected(error)", typeof(Action<string>))] NSObject nsReject,
            [JsParameter("code", typeof(NSString))] NSObject nsCode)
        {
            // The application is never contacted for a missing code, and the resolve callback is
            // left unused on this path.
            if (nsCode.IsNullOrUndefined())
            {
                Call((Action<string> reject) => reject(ActivationManagerResources.ActivationCodeIsRequired), nsReject);
            }
            else
            {
                Call<Action, Action<string>, string>(Activate, nsResolve, nsReject, nsCode);
            }
        }
    }
}
