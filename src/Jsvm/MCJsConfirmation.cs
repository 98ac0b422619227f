/*
 * Backs a confirmation dialog shown by script code. It holds the view model, an image name, the
 * button titles, a dialog type and three C# callbacks. The string inputs are turned into
 * Foundation types once, in the constructor. Script code reads the vm, image and titles properties
 * and calls ok, cancel and displayed, which forward to the stored actions.
 */
using MonoMac.Foundation;
using Util.Scripting.JavaScript;
using Util.MonoMac.WebKit;
using System;

namespace MacCleaner2.Jsvm
{
  [JsClass("JsConfirmation")]
  internal sealed class MCJsConfirmation : CNJsObject
  {
    private readonly MCJsViewModel _vm;
    private readonly Action _ok;
    private readonly Action _cancel;
    private readonly Action _displayed;
    private readonly NSArray _titles;
    private readonly NSString _image;
    private readonly DialogType _type;

    public MCJsConfirmation(
      MCJsViewModel vm,
      string image,
      string[] titles,
      Action ok,
      Action cancel,
      Action displayed,
      DialogType type = DialogType.Default)
    {
      Util.Check.ArgumentNotNull(vm, nameof(vm));
      Util.Check.ArgumentNotNull(image, nameof(image));
      Util.Check.ArgumentNotNull(titles, "title");
      Util.Check.ArgumentNotNull(ok, nameof(ok));
      Util.Check.ArgumentNotNull(cancel, nameof(cancel));

      _vm = vm;
      _ok = ok;
      _cancel = cancel;
      // Unlike ok and cancel, displayed is not checked and may be null; Js_Displayed guards for
      // that.
      _displayed = displayed;
      _type = type;

      // The array is built once, so every read of the titles property returns the same NSArray
      // instance.
      _titles = NSArray.FromStrings(titles);
      _image = (NSString) image;
    }

    [JsProperty("vm")]
    [Connect("vm")]
    private MCJsViewModel Js_ViewModel
    {
      get
      {
        return _vm;
      }
    }

    [JsProperty("image")]
    [Connect("image")]
    private NSString Js_Image
    {
      get
      {
        return _image;
      }
    }

    [JsProperty("titles", ReturnType = typeof(NSString[]))]
    [Connect("titles")]
    private NSArray Js_Titles
    {
      get
      {
        return _titles;
      }
    }

    [JsMethod("ok")]
    private void Js_Ok()
    {
      _ok();
    }

    [JsMethod("cancel")]
    private void Js_Cancel()
    {
      _cancel();
    }

    [JsMethod("displayed")]
    private void Js_Displayed()
    {
      if (_displayed != null)
        _displayed();
    }

    [JsMethod("getDialogType")]
    private NSString Js_GetDialogType()
    {
      // Sends the enum member's name, so the default type reaches script code as the string
      // "Default".
      return (NSString) _type.ToString();
    }
  }
}
