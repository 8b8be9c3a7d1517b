using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System.Linq;

namespace Alneren.XNA.Input
{
	// Groups game input together and allows control over where it comes
	// from (pad, keyboard etc). Has built in support for being able to
	// turn devices on and off and change the playerindex
	public class CPlayerInput
	{
		// There's 4 limits to how many pads can be connected in a system,
		// so this restricts to that value
		public enum EGamePadMode : byte
		{
			/// <summary>
			/// Values are PlayerIndex plus two, so the specific pads map back by subtracting two:
			/// three (0x4) becomes PlayerIndex.Three (2).
			/// </summary>
			none = 0x0, lowest = 0x1, one = 0x2, two = 0x3, three = 0x4, four = 0x5
		}

		private bool myMouse;
		private CMouseStates myMouseStates = new CMouseStates();
		
		/// <summary>
		/// Null for none, and for lowest until the first Update has asked CInputs which pad is
		/// lowest.
		/// </summary>
		private PlayerIndex? myLastPlayerIndex;

		private EGamePadMode myGamePad;

		private bool myKeyboard;
		private CKeyboardStates myKeyboardStates = new CKeyboardStates();
		private CGamePadStates myGamePadStates = new CGamePadStates();

		public CPlayerInput( EGamePadMode gamePad, bool keyboard, bool mouse )
		{
			GamePadMode = gamePad;
			myKeyboard = keyboard;
			myMouse = mouse;
		}

		// Alt constructor that makes sure the player index gets copied over
		// in the given gamepad mode
		public CPlayerInput( PlayerIndex gamePad, bool keyboard, bool mouse )
		{
			// Inverse of the minus-two mapping: PlayerIndex.One (0) becomes one (0x2).
			myGamePad = (EGamePadMode)( (byte)gamePad + 2 );
			myLastPlayerIndex = gamePad;
			myKeyboard = keyboard;
			myMouse = mouse;
		}

		// Reads data in from the given inputs object and updates all our states,
		// can be used in conjunction with CInputs.Tick() for synchronous input
		public void Update( CInputs inputs )
		{
			// Gamepad updates
			switch( myGamePad )
			{
				// Lowest connected, uses the inputs object to work out which pad to
				// use
				case EGamePadMode.lowest:
					// Both are re-read on every Update, so the states and index follow whichever
					// pad CInputs reports as lowest connected at the time.
					myGamePadStates = inputs.lowestConnectedGamePadStates;
					myLastPlayerIndex = inputs.LowestConnectedPlayerIndex;
					break;

				// none, so nothing
				case EGamePadMode.none:
					break;

				// Specific pad, so copy over
				default:
					// 0 is none, 1 is lowest connected, but those are
					// handled above so we shift by two to get the
					// correct index
					myGamePadStates = inputs.gamePadStates[(byte)myGamePad - 2];
					break;
			}

			// Read in new keyboard data
			if( myKeyboard )
			{
				myKeyboardStates = inputs.KeyboardStates();
			}

			// Same for mouse
			if( myMouse )
			{
				myMouseStates = inputs.mouseStates;
			}
		}

		// Shortcuts

		private PlayerIndex EGamePadModeToPlayerIndex
		{
			get
			{
				// Only valid for modes one to four; none and lowest give values outside
				// PlayerIndex.
				return (PlayerIndex)( (byte)myGamePad - 2 );
			}
		}

		#region Properties

		// GamePad

		public bool GamePadEnabled
		{
			get
			{
				// Lowest counts as enabled even when no pad is connected.
				return ( myGamePad != EGamePadMode.none );
			}
		}

		// Returns null if none is enabled, playerindex if one
		// If lowest is enabled, the playerindex will be the last
		// known index used by CInputs for updating gamepadstates
		public PlayerIndex? GamePadPlayerIndex
		{
			get
			{
				return myLastPlayerIndex;
			}
		}

		public EGamePadMode GamePadMode
		{
			get
			{
				return myGamePad;
			}
			set
			{
				// Stored first; the switch then resets the states and index to match the new mode.
				myGamePad = value;

				switch( myGamePad )
				{
					// None, clear the pad states and index
					case EGamePadMode.none:
						// Update leaves the pad alone in none mode, so without this reset the last
						// pressed buttons would keep feeding the shortcuts below.
						myGamePadStates = new CGamePadStates();

						myLastPlayerIndex = null;
						break;

					// Lowest connected, nothing to do until update
					case EGamePadMode.lowest:
						// Filled in by the next Update from CInputs.
						myLastPlayerIndex = null;
						break;

					// Actual gamepad setting
					default:
						myLastPlayerIndex = (PlayerIndex)( (byte)value - 2 );
						break;
				}
			}
		}

		public CGamePadStates GamePadStates
		{
			get
			{
				return myGamePadStates;
			}
		}

		// Keyboard

		public bool KeyboardEnabled
		{
			get
			{
				return myKeyboard;
			}
			set
			{
				myKeyboard = value;

				if( !myKeyboard )
				{
					// As with the pad, Update skips a disabled keyboard, so blank states stop it
					// from feeding the shortcuts.
					myKeyboardStates = new CKeyboardStates();
				}
			}
		}

		public CKeyboardStates KeyboardStates
		{
			get
			{
				return myKeyboardStates;
			}
		}

		// Mouse

		public bool MouseEnabled
		{
			get
			{
				return myMouse;
			}
			set
			{
				myMouse = value;

				if( !myMouse )
				{
					// Same for the mouse, which none of the shortcuts below read.
					myMouseStates = new CMouseStates();
				}
			}
		}

		// Note this is not processed the same as gamepad and keyboard, no
		// playerindex nullness, and uses switched enable
		public CMouseStates MouseStates
		{
			get
			{
				return myMouseStates;
			}
		}

		// Some shortcuts... default to keyboard for not enabled pads

		// Up

		public bool WasUpJustPressed
		{
			get
			{
				// Pad and keyboard are always both checked; a device that has been switched off
				// adds nothing because turning it off resets its states to blank ones with nothing
				// held.
				return ( myGamePadStates.WasJustPressed( Buttons.DPadUp ) ||
					myGamePadStates.WasJustPressed( Buttons.LeftThumbstickUp ) ||
					myKeyboardStates.WasJustPressed( Keys.Up ) ||
					myKeyboardStates.WasJustPressed( Keys.W ) );
			}
		}

		public bool IsUpPressed
		{
			get
			{
				// Unlike the WasJustPressed shortcuts, this stays true on every frame the input is
				// held.
				return ( myGamePadStates.current.IsButtonDown( Buttons.DPadUp ) ||
					myGamePadStates.current.IsButtonDown( Buttons.LeftThumbstickUp ) ||
					myKeyboardStates.current.IsKeyDown( Keys.Up ) ||
					myKeyboardStates.current.IsKeyDown( Keys.W ) );
			}
		}

		// Down

		public bool WasDownJustPressed
		{
			get
			{
				return ( myGamePadStates.WasJustPressed( Buttons.DPadDown ) ||
					myGamePadStates.WasJustPressed( Buttons.LeftThumbstickDown ) ||
					myKeyboardStates.WasJustPressed( Keys.Down ) ||
					myKeyboardStates.WasJustPressed( Keys.S ) );
			}
		}

		public bool IsDownPressed
		{
			get
			{
				return ( myGamePadStates.current.IsButtonDown( Buttons.DPadDown ) ||
					myGamePadStates.current.IsButtonDown( Buttons.LeftThumbstickDown ) ||
					myKeyboardStates.current.IsKeyDown( Keys.Down ) ||
					myKeyboardStates.current.IsKeyDown( Keys.S ) );
			}
		}

		// Left

		public bool WasLeftJustPressed
		{
			get
			{
				return ( myGamePadStates.WasJustPressed( Buttons.DPadLeft ) ||
					myGamePadStates.WasJustPressed( Buttons.LeftThumbstickLeft ) ||
					myKeyboardStates.WasJustPressed( Keys.Left ) ||
					myKeyboardStates.WasJustPressed( Keys.A ) );
			}
		}

		public bool IsLeftPressed
		{
			get
			{
				return ( myGamePadStates.current.IsButtonDown( Buttons.DPadLeft ) ||
					myGamePadStates.current.IsButtonDown( Buttons.LeftThumbstickLeft ) ||
					myKeyboardStates.current.IsKeyDown( Keys.Left ) ||
					myKeyboardStates.current.IsKeyDown( Keys.A ) );
			}
		}

		// Right

		public bool WasRightJustPressed
		{
			get
			{
				return ( myGamePadStates.WasJustPressed( Buttons.DPadRight ) ||
					myGamePadStates.WasJustPressed( Buttons.LeftThumbstickRight ) ||
					myKeyboardStates.WasJustPressed( Keys.Right ) ||
					myKeyboardStates.WasJustPressed( Keys.D ) );
			}
		}

		public bool IsRightPressed
		{
			get
			{
				return ( myGamePadStates.current.IsButtonDown( Buttons.DPadRight ) ||
					myGamePadStates.current.IsButtonDown( Buttons.LeftThumbstickRight ) ||
					myKeyboardStates.current.IsKeyDown( Keys.Right ) ||
					myKeyboardStates.current.IsKeyDown( Keys.D ) );
			}
		}

		// Enter/start game

		public bool WasEnterJustPressed
		{
			get
			{
				return ( myGamePadStates.WasJustPressed( Buttons.Start ) ||
					myKeyboardStates.WasJustPressed( Keys.Enter ) );
			}
		}

		// Cancel/back

		public bool WasCancelJustPressed
		{
			get
			{
				return ( myGamePadStates.WasJustPressed( Buttons.Back ) ||
					myKeyboardStates.WasJustPressed( Keys.Escape ) );
			}
		}

		#endregion
	}
}
