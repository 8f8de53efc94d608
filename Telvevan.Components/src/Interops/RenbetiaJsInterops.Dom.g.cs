using global::System;
using global::System.Collections;
using global::System.ComponentModel;
using global::System.Diagnostics;
using global::System.Globalization;
using global::System.Runtime.InteropServices.JavaScript;
using global::System.Runtime.Versioning;
using global::Telvevan.Components.Annotations;

namespace Telvevan.Components.Interops
{
    public static partial class RenbetiaJsInterops
    {
		public static partial class Dom
		{
			private static partial class Native
			{
				[DebuggerNonUserCode]
				internal unsafe static JSMarshalerArgument InvokeGetPropertyIntValue(JSMarshalerArgument ____arg_exception_native, JSMarshalerArgument ____arg_return_native, JSMarshalerArgument __elementId_native, JSMarshalerArgument __propertyName_native)
				{
					var __args = stackalloc JSMarshalerArgument[4];
					__args[0] = ____arg_exception_native;
					__args[1] = ____arg_return_native;
					__args[2] = __elementId_native;
					__args[3] = __propertyName_native;
					JSFunctionBinding.InvokeJS(__signature_GetPropertyIntValue_677073571!, new System.Span<JSMarshalerArgument>(__args, 4));
					return __args[1];
				}

				[DebuggerNonUserCode]
				internal unsafe static JSMarshalerArgument InvokeGetPropertyLongValue(JSMarshalerArgument ____arg_exception_native, JSMarshalerArgument ____arg_return_native, JSMarshalerArgument __elementId_native, JSMarshalerArgument __propertyName_native)
				{
					var __args = stackalloc JSMarshalerArgument[4];
					__args[0] = ____arg_exception_native;
					__args[1] = ____arg_return_native;
					__args[2] = __elementId_native;
					__args[3] = __propertyName_native;
					JSFunctionBinding.InvokeJS(__signature_GetPropertyLongValue_1664723760!, new System.Span<JSMarshalerArgument>(__args, 4));
					return __args[1];
				}

				[DebuggerNonUserCode]
				internal unsafe static JSMarshalerArgument InvokeGetPropertyDoubleValue(JSMarshalerArgument ____arg_exception_native, JSMarshalerArgument ____arg_return_native, JSMarshalerArgument __elementId_native, JSMarshalerArgument __propertyName_native)
				{
					var __args = stackalloc JSMarshalerArgument[4];
					__args[0] = ____arg_exception_native;
					__args[1] = ____arg_return_native;
					__args[2] = __elementId_native;
					__args[3] = __propertyName_native;
					JSFunctionBinding.InvokeJS(__signature_GetPropertyDoubleValue_1420482875!, new System.Span<JSMarshalerArgument>(__args, 4));
					return __args[1];
				}

				[DebuggerNonUserCode]
				internal unsafe static JSMarshalerArgument InvokeGetPropertyStringValueBySelector(JSMarshalerArgument ____arg_exception_native, JSMarshalerArgument ____arg_return_native, JSMarshalerArgument __selector_native, JSMarshalerArgument __propertyName_native)
				{
					var __args = stackalloc JSMarshalerArgument[4];
					__args[0] = ____arg_exception_native;
					__args[1] = ____arg_return_native;
					__args[2] = __selector_native;
					__args[3] = __propertyName_native;
					JSFunctionBinding.InvokeJS(__signature_GetPropertyStringValueBySelector_271973316!, new System.Span<JSMarshalerArgument>(__args, 4));
					return __args[1];
				}

				[DebuggerNonUserCode]
				internal unsafe static JSMarshalerArgument InvokeGetPropertyBoolValueBySelector(JSMarshalerArgument ____arg_exception_native, JSMarshalerArgument ____arg_return_native, JSMarshalerArgument __selector_native, JSMarshalerArgument __propertyName_native)
				{
					var __args = stackalloc JSMarshalerArgument[4];
					__args[0] = ____arg_exception_native;
					__args[1] = ____arg_return_native;
					__args[2] = __selector_native;
					__args[3] = __propertyName_native;
					JSFunctionBinding.InvokeJS(__signature_GetPropertyBoolValueBySelector_1655489666!, new System.Span<JSMarshalerArgument>(__args, 4));
					return __args[1];
				}

				[DebuggerNonUserCode]
				internal unsafe static JSMarshalerArgument InvokeGetPropertyIntValueBySelector(JSMarshalerArgument ____arg_exception_native, JSMarshalerArgument ____arg_return_native, JSMarshalerArgument __selector_native, JSMarshalerArgument __propertyName_native)
				{
					var __args = stackalloc JSMarshalerArgument[4];
					__args[0] = ____arg_exception_native;
					__args[1] = ____arg_return_native;
					__args[2] = __selector_native;
					__args[3] = __propertyName_native;
					JSFunctionBinding.InvokeJS(__signature_GetPropertyIntValueBySelector_677073571!, new System.Span<JSMarshalerArgument>(__args, 4));
					return __args[1];
				}

				[DebuggerNonUserCode]
				internal unsafe static JSMarshalerArgument InvokeGetPropertyLongValueBySelector(JSMarshalerArgument ____arg_exception_native, JSMarshalerArgument ____arg_return_native, JSMarshalerArgument __selector_native, JSMarshalerArgument __propertyName_native)
				{
					var __args = stackalloc JSMarshalerArgument[4];
					__args[0] = ____arg_exception_native;
					__args[1] = ____arg_return_native;
					__args[2] = __selector_native;
					__args[3] = __propertyName_native;
					JSFunctionBinding.InvokeJS(__signature_GetPropertyLongValueBySelector_1664723760!, new System.Span<JSMarshalerArgument>(__args, 4));
					return __args[1];
				}

				[DebuggerNonUserCode]
				internal unsafe static JSMarshalerArgument InvokeGetPropertyDoubleValueBySelector(JSMarshalerArgument ____arg_exception_native, JSMarshalerArgument ____arg_return_native, JSMarshalerArgument __selector_native, JSMarshalerArgument __propertyName_native)
				{
					var __args = stackalloc JSMarshalerArgument[4];
					__args[0] = ____arg_exception_native;
					__args[1] = ____arg_return_native;
					__args[2] = __selector_native;
					__args[3] = __propertyName_native;
					JSFunctionBinding.InvokeJS(__signature_GetPropertyDoubleValueBySelector_1420482875!, new System.Span<JSMarshalerArgument>(__args, 4));
					return __args[1];
				}

				[DebuggerNonUserCode]
				internal unsafe static JSMarshalerArgument InvokeGetElementAvailableFullHeight(JSMarshalerArgument ____arg_exception_native, JSMarshalerArgument ____arg_return_native, JSMarshalerArgument __elementId_native)
				{
					var __args = stackalloc JSMarshalerArgument[3];
					__args[0] = ____arg_exception_native;
					__args[1] = ____arg_return_native;
					__args[2] = __elementId_native;
					JSFunctionBinding.InvokeJS(__signature_GetElementAvailableFullHeight_764966221!, new System.Span<JSMarshalerArgument>(__args, 3));
					return __args[1];
				}

				[DebuggerNonUserCode]
				internal unsafe static void InvokeFocus(JSMarshalerArgument ____arg_exception_native, JSMarshalerArgument ____arg_return_native, JSMarshalerArgument __elementId_native, JSMarshalerArgument __preventScroll_native)
				{
					var __args = stackalloc JSMarshalerArgument[4];
					__args[0] = ____arg_exception_native;
					__args[1] = ____arg_return_native;
					__args[2] = __elementId_native;
					__args[3] = __preventScroll_native;
					JSFunctionBinding.InvokeJS(__signature_Focus_388814048!, new System.Span<JSMarshalerArgument>(__args, 4));
				}

				[DebuggerNonUserCode]
				internal unsafe static void InvokeScrollToElement(JSMarshalerArgument ____arg_exception_native, JSMarshalerArgument ____arg_return_native, JSMarshalerArgument __elementId_native, JSMarshalerArgument __scrollableElementId_native, JSMarshalerArgument __isVertical_native, JSMarshalerArgument __behavior_native, JSMarshalerArgument __offset_native)
				{
					var __args = stackalloc JSMarshalerArgument[7];
					__args[0] = ____arg_exception_native;
					__args[1] = ____arg_return_native;
					__args[2] = __elementId_native;
					__args[3] = __scrollableElementId_native;
					__args[4] = __isVertical_native;
					__args[5] = __behavior_native;
					__args[6] = __offset_native;
					JSFunctionBinding.InvokeJS(__signature_ScrollToElement_352414869!, new System.Span<JSMarshalerArgument>(__args, 7));
				}

				[DebuggerNonUserCode]
				internal unsafe static void InvokeScrollToElementWhenHidden(JSMarshalerArgument ____arg_exception_native, JSMarshalerArgument ____arg_return_native, JSMarshalerArgument __elementId_native, JSMarshalerArgument __scrollableElementId_native, JSMarshalerArgument __isVertical_native, JSMarshalerArgument __behavior_native)
				{
					var __args = stackalloc JSMarshalerArgument[6];
					__args[0] = ____arg_exception_native;
					__args[1] = ____arg_return_native;
					__args[2] = __elementId_native;
					__args[3] = __scrollableElementId_native;
					__args[4] = __isVertical_native;
					__args[5] = __behavior_native;
					JSFunctionBinding.InvokeJS(__signature_ScrollToElementWhenHidden_720672834!, new System.Span<JSMarshalerArgument>(__args, 6));
				}
			}
		}
    }
}
