/*
 * Registers a console command named "HA" when the component starts, and its "LogEx" argument,
 * matched case-insensitively, logs a new NullReferenceException tagged with the application
 * identifier so that crash reporting can be tried by hand.
 */
using System;

using UnityEngine;

public class HockeyAppConsole : MonoBehaviour
{
	private void Start ()
	{
		UiConsole.AddCommand( new HockeyAppCommands() );
	}

	private class HockeyAppCommands : UiConsole.Command
	{	
		public HockeyAppCommands() : base( "HA" )
		{
		}
		
		public override string Help()
		{
			return string.Empty;
		}

		public override void Execute(string[] args)
		{
			if( args[0].Equals("LogEx", StringComparison.OrdinalIgnoreCase) )
			{
				NullReferenceException nre = new NullReferenceException( "NRE Exception to test HockeyApp :: " + Application.identifier );
				Debug.LogException( nre );
			}
		}
	}
}
