/*
 * Builds fixed chat settings for each supported chat type and exposes them to JavaScript.
 * Instances come only from Create, because the constructor is private. Create picks one of two
 * preset flag combinations from the chat type. The JavaScript side reads the flags as bridged
 * NSNumber booleans and reads the type as its JavaScript string form.
 */
using System;
using MonoMac.Foundation;

using Util;
using Util.MonoMac.Foundation;
using Util.MonoMac.WebKit;
using Util.Scripting.JavaScript;

namespace MacCleaner2.Jsvm
{
    [JsClass("JsChatSettings")]
    public sealed class MCJsChatSettings : CNJsObject
    {
        readonly ChatType _type;

        public static MCJsChatSettings Create(ChatType type)
        {
            // ChatType.Undefined is rejected here by Check.Argument. Any other value without a
            // case below reaches the default branch and throws ArgumentException.
            Check.Argument(type, "type", t => t != ChatType.Undefined);
            switch (type) {
                case ChatType.PurchasingSupport:
                    // Purchasing support turns on message status, turns off the signature, and
                    // allows viewing history without loading it.
                    return new MCJsChatSettings(type) {
                            IsViewHistoryAvailable = true,
                            IsMessageStatusUsed = true,
                            IsSignatureUsed = false,
                            NeedLoadHistory = false
                        };
                case ChatType.TechnicalSupport:
                    // Technical support turns on the signature and history loading, and turns off
                    // message status.
                    return new MCJsChatSettings(type) {
                            IsViewHistoryAvailable = true,
                            IsMessageStatusUsed = false,
                            IsSignatureUsed = true,
                            NeedLoadHistory = true
                        };
                default:
                    throw new ArgumentException(string.Format("Failed to create settings with specified chat type: {0}.", type));
            }
        }

        /// <summary>
        /// The constructor is private and the flag setters are private, so the flags set in
        /// Create's object initializers cannot change afterwards.
        /// </summary>
        MCJsChatSettings(ChatType type)
        {
            _type = type;
        }

        public ChatType Type {
            get { return _type; }
        }

        public bool IsViewHistoryAvailable { get; private set; }

        [JsMethod("getChatType")]
        NSString Js_GetChatType()
        {
            // Sends the enum to JavaScript as the string EnumHelper maps it to, not as a number.
            return (NSString)EnumHelper.GetJsRepresentationOf(_type);
        }

        public bool IsMessageStatusUsed { get; private set; }

        [JsProperty("isMessageStatusUsed", ReturnType = typeof(bool))]
        [Connect("isMessageStatusUsed")]
        NSNumber Js_IsMessageStatusUsed {
            // NumberFromBool wraps the C# bool in an NSNumber for the bridge, and ReturnType tells
            // the JavaScript side to treat it as a boolean. The other three flag properties follow
            // the same pattern.
            get { return CNConsts.NumberFromBool(IsMessageStatusUsed); }
        }

        [JsProperty("isViewHistoryAvailable", ReturnType = typeof(bool))]
        [Connect("isViewHistoryAvailable")]
        NSNumber Js_IsViewHistoryAvailable {
            get { return CNConsts.NumberFromBool(IsViewHistoryAvailable); }
        }

        public bool IsSignatureUsed { get; private set; }

        [JsProperty("isSignatureUsed", ReturnType = typeof(bool))]
        [Connect("isSignatureUsed")]
        NSNumber Js_IsSignatureUsed {
            get { return CNConsts.NumberFromBool(IsSignatureUsed); }
        }

        public bool NeedLoadHistory { get; private set; }

        [JsProperty("needLoadHistory", ReturnType = typeof(bool))]
        [Connect("needLoadHistory")]
        NSNumber Js_NeedLoadHistory {
            get { return CNConsts.NumberFromBool(NeedLoadHistory); }
        }
    }
}
