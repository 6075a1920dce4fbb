/*
 * Writes debug messages to the Unity console, each prefixed with the game time and the
 * Type::Method name of the code that called LogFormat, Log or LogCall.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

public class Logging 
{
	[MethodImplAttribute(MethodImplOptions.NoInlining)]
	public static void LogFormat(string format, params object[] args)
	{
		LogImpl(">->-> "+string.Format(format, args), 2);
	}
	
	[MethodImplAttribute(MethodImplOptions.NoInlining)]
	public static void Log(params object[] args)
	{
		String logEntry = string.Empty;
		for (int i = 0; i < args.Length; ++i) {
			// Each argument gets a trailing comma, so Log(3, "a") prints "3,a,".
			logEntry += args[i].ToString() + ",";
        }
		
		LogImpl(">->-> " + logEntry, 2);
	}
	
	[MethodImplAttribute(MethodImplOptions.NoInlining)]
	public static void LogCall()
	{
		LogImpl(">->->", 2);
	}
	
	[MethodImplAttribute(MethodImplOptions.NoInlining)]
	private static void LogImpl(string message, int stackDepth)
	{
		StackTrace stackTrace = new StackTrace();
		
		// Frame 0 is LogImpl, frame 1 is the public logging method, and frame 2 is its caller,
		// whose type and method name are printed.
		StackFrame stackFrame = stackTrace.GetFrame(stackDepth);

		System.Reflection.MethodBase methodBase = stackFrame.GetMethod();
		
		UnityEngine.Debug.Log(Time.time + " " + methodBase.DeclaringType.Name + "::" + methodBase.Name + " " + message);
	}
}
