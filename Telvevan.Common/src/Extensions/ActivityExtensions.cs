/*
 * Tags a tracing activity with an exception's message, full text and type name, then marks the
 * activity as failed.
 */
#region

using System;
using System.Diagnostics;

#endregion

namespace Telvevan.Common.Extensions;

public static class ActivityExtensions
{
	public static void AddExceptionTags(this Activity activity, Exception exception)
	{
		if(activity == null)
			return;

		activity.AddTag("exception.message", exception.Message);
		// ToString gives the whole exception text, with the stack trace and any inner exceptions.
		activity.AddTag("exception.stacktrace", exception.ToString());
		activity.AddTag("exception.type", exception.GetType().FullName);
		activity.SetStatus(ActivityStatusCode.Error);
	}
}
