using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using System.Collections.Generic;

namespace InputManagement
{
    public class InputManager
    {
        public GamePadButtons playerOneController;
        public GamePadButtons playerTwoController;
        public GamePadButtons playerThreeController;
        public GamePadButtons playerFourController;

        /// <summary>
        /// This field is not read by any code in this class.
        /// </summary>
        private int playerSignIn = 0;

        public InputManager()
        {
            // A slot left null means no controller is assigned. Update and the assignment methods
            // use null checks to skip or fill a slot.
            playerOneController = null;
            playerTwoController = null;
            playerThreeController = null;
            playerFourController = null;
        }

        #region Public Methods

        /// <summary>
        /// Checks to see if the player is signed in and prompts a Guide.ShowSignIn if they are not currently signed in.
        /// This should be done anytime at the beginning of a game.
        /// </summary>
        /// <param name="playerIndex"></param>
        /// <returns></returns>
        public bool SignedIn(PlayerIndex playerIndex)
        {
            // Returns false and opens the sign-in guide for one pane when no profile is signed in.
            // The guide is not opened again while it is already visible.
            bool value = false;

            // Check to see if player is signed-in
            if (Gamer.SignedInGamers[playerIndex] == null)
            {
                // Check to see if guide is visible
                if (!Guide.IsVisible)
                    Guide.ShowSignIn(1, false);
            }
            else value = true;

            return value;
        }

        /// <summary>
        /// This function looks for the first Start or A button pressed
        /// during then game menus
        /// </summary>
        public void GetActiveController()
        {
            // Ports are scanned One to Four, and the first empty slot takes any port pressing A or
            // Start. A port already assigned to a filled slot is skipped, so one pad takes one
            // slot however long it is held.
            for (PlayerIndex playerIndex = 0; playerIndex <= PlayerIndex.Four; playerIndex++)
            {
                if ((playerOneController != null && playerOneController.PlayerIndex == playerIndex)
                    || (playerTwoController != null && playerTwoController.PlayerIndex == playerIndex)
                    || (playerThreeController != null && playerThreeController.PlayerIndex == playerIndex)
                    || (playerFourController != null && playerFourController.PlayerIndex == playerIndex))
                    continue;

                // Get the GamePadState for a player
                GamePadState gamePadState = GamePad.GetState(playerIndex);

                // Check to make sure controllers aren't already assigned
                if (playerOneController == null)
                {
                    // Check to see if controller return the following
                    if ((gamePadState.Buttons.A == ButtonState.Pressed) ||
                        (gamePadState.Buttons.Start == ButtonState.Pressed))
                        playerOneController = new GamePadButtons(playerIndex);
                }

                // Check to make sure controllers aren't already assigned
                else if (playerTwoController == null)
                {
                    // Check to see if controller return the following
                    if (gamePadState.Buttons.A == ButtonState.Pressed ||
                        (gamePadState.Buttons.Start == ButtonState.Pressed))
                        playerTwoController = new GamePadButtons(playerIndex);
                }

                // Check to make sure controllers aren't already assigned
                else if (playerThreeController == null)
                {
                    // Check to see if controller return the following
                    if (gamePadState.Buttons.A == ButtonState.Pressed ||
                        (gamePadState.Buttons.Start == ButtonState.Pressed))
                        playerThreeController = new GamePadButtons(playerIndex);
                }

                // Check to make sure controllers aren't already assigned
                else if (playerFourController == null)
                {
                    // Check to see if controller return the following
                    if (gamePadState.Buttons.A == ButtonState.Pressed ||
                        (gamePadState.Buttons.Start == ButtonState.Pressed))
                        playerFourController = new GamePadButtons(playerIndex);
                }
                else throw new IndexOutOfRangeException();
            }
        }

        /// <summary>
        /// This function looks for the first Start or A button pressed
        /// during then game. This function ignores player1 if already assigned
        /// </summary>
        public void GetActiveController(int player)
        {
            // This list will be used to check to see if controllers are already in use
            List<PlayerIndex> portsInUse = new List<PlayerIndex>();

            // If the controllers are active add the PlayerIndex to the portsInUse list
            if (playerOneController != null && player != 1)
                portsInUse.Add(playerOneController.PlayerIndex);
            // A player value outside 1 to 4 leaves all other slots in portsInUse, but the loop below
            // then throws on the first port.
            if (playerTwoController != null && player != 2)
                portsInUse.Add(playerTwoController.PlayerIndex);
            if (playerThreeController != null && player != 3)
                portsInUse.Add(playerThreeController.PlayerIndex);
            if (playerFourController != null && player != 4)
                portsInUse.Add(playerFourController.PlayerIndex);

            // For the chosen slot, a port is taken only if it is not used by another slot, A or
            // Start is down, and the profile there is signed in. Each check of a port without a
            // profile opens the sign-in guide.
            for (PlayerIndex playerIndex = 0; playerIndex <= PlayerIndex.Four; playerIndex++)
            {
                // Get the GamePadState for a player
                GamePadState gamePadState = GamePad.GetState(playerIndex);

                // Check to make sure controllers aren't already assigned
                if (player == 1)
                {
                    // This overload reassigns a slot that is already filled. An empty slot throws
                    // instead of being filled, so the first GetActiveController overload must have
                    // filled it before.
                    if (playerOneController != null)
                    {
                        // portsInUse holds the other slots' ports, so one pad cannot end up in two
                        // slots. The slot's own current port stays selectable.
                        if (!portsInUse.Contains(playerIndex))
                        {
                            // Check to see if controller return the following
                            if ((gamePadState.Buttons.A == ButtonState.Pressed) ||
                                (gamePadState.Buttons.Start == ButtonState.Pressed))
                                if (SignedIn(playerIndex))
                                    playerOneController = new GamePadButtons(playerIndex);
                        }
                    }
                    else throw new NullReferenceException();
                }

                // Check to make sure controllers aren't already assigned
                else if (player == 2)
                {
                    if (playerTwoController != null)
                    {
                        if (!portsInUse.Contains(playerIndex))
                        {
                            // Check to see if controller return the following
                            if (gamePadState.Buttons.A == ButtonState.Pressed ||
                                (gamePadState.Buttons.Start == ButtonState.Pressed))
                                if (SignedIn(playerIndex))
                                    playerTwoController = new GamePadButtons(playerIndex);
                        }
                    }
                    else throw new NullReferenceException();
                }

                // Check to make sure controllers aren't already assigned
                else if (player == 3)
                {
                    if (playerThreeController != null)
                    {
                        if (!portsInUse.Contains(playerIndex))
                        {
                            // Check to see if controller return the following
                            if (gamePadState.Buttons.A == ButtonState.Pressed ||
                                (gamePadState.Buttons.Start == ButtonState.Pressed))
                                if (SignedIn(playerIndex))
                                    playerThreeController = new GamePadButtons(playerIndex);
                        }
                    }
                    else throw new NullReferenceException();
                }

                // Check to make sure controllers aren't already assigned
                else if (player == 4)
                {
                    if (playerFourController != null)
                    {
                        if (!portsInUse.Contains(playerIndex))
                        {
                            // Check to see if controller return the following
                            if (gamePadState.Buttons.A == ButtonState.Pressed ||
                                (gamePadState.Buttons.Start == ButtonState.Pressed))
                                if (SignedIn(playerIndex))
                                    playerFourController = new GamePadButtons(playerIndex);
                        }
                    }
                    else throw new NullReferenceException();
                }
                else throw new IndexOutOfRangeException();
            }
        }

        /// <summary>
        /// Used to update all controllers in scope
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // A slot whose pad has been unplugged throws and stops updating the slots after it.
            // Empty slots are skipped.
            if (playerOneController != null)
                if (playerOneController.IsConnected)
                    playerOneController.Update(gameTime);
                else throw new InvalidOperationException("Player One");
            
            if (playerTwoController != null)
                if (playerTwoController.IsConnected)
                    playerTwoController.Update(gameTime);
                else throw new InvalidOperationException("Player Two");

            if (playerThreeController != null)
                if (playerThreeController.IsConnected)
                    playerThreeController.Update(gameTime);
                else throw new InvalidOperationException("Player Three");

            if (playerFourController != null)
                if (playerFourController.IsConnected)
                    playerFourController.Update(gameTime);
                else throw new InvalidOperationException("Player Four");
        }
        #endregion
    } // End of InputManager class

    /// <summary>
    /// Stores a copy of the GameTime at the press, and UpdateSequence reads its TotalGameTime when
    /// ageing entries.
    /// </summary>
    public struct Sequence
    {
        /// <summary>
        /// Button used in a sequence
        /// </summary>
        public Buttons Button;
        /// <summary>
        /// Time button was pressed
        /// </summary>
        public GameTime TimeOfButtonPress;

        /// <summary>
        /// Resets the sequence button and time when pressed
        /// </summary>
        /// <param name="button">The last button pressed</param>
        /// <param name="gameTime">The time in milliseconds when the button was pressed</param>
        public Sequence(Buttons button, GameTime gameTime)
        {
            // The framework hands the same GameTime to every frame and changes it in place, so
            // the time of the press is copied.
            this.Button = button;
            this.TimeOfButtonPress = new GameTime(gameTime.TotalGameTime, gameTime.ElapsedGameTime);
        }
    } // End of Sequence struct

    /// <summary>
    /// Holds the current and previous state for one port. All press tests compare these two states,
    /// so Update must run once per frame before any press test.
    /// </summary>
    public class GamePadButtons
    {
        #region Public Fields
        /// <summary>
        /// Stores the last gamepad state that was assigned to this controller
        /// </summary>
        public GamePadState GamePadState;
        /// <summary>
        /// Stores the 2nd last gamepad state that was assinged to this controller
        /// </summary>
        public GamePadState PreviousGamePadState;
        /// <summary>
        /// The PlayerIndex that is assigned to a gamepad
        /// </summary>
        public PlayerIndex PlayerIndex;
        /// <summary>
        /// Used to store buttons pressed in a sequence
        /// </summary>
        public List<Sequence> Sequence = new List<Sequence>();
        #endregion

        #region Private Fields
        /// <summary>
        /// Represents the time in milliseconds to reset the sequence after a
        /// button is pressed
        /// </summary>
        private int timeToKeepInSequence;
        /// <summary>
        /// Set to true if sequencing is enabled
        /// </summary>
        private bool sequencingEnabled;
        /// <summary>
        /// Stores the online profile of the PlayerIndex
        /// </summary>
        public Gamer Profile;
        #endregion

        #region Properties
        /// <summary>
        /// Represents if the controller is connected
        /// </summary>
        public bool IsConnected { get { return GamePadState.IsConnected; } }
        #endregion

        #region Constructor
        /// <summary>
        /// Without the sequencing constructors, sequencingEnabled stays false and
        /// timeToKeepInSequence stays 0, so Update never records a sequence.
        /// </summary>
        public GamePadButtons(PlayerIndex playerIndex)
        {
            this.PlayerIndex = playerIndex;
            // Both states come from the same poll right after creation, so no button reads as
            // newly pressed until the first Update.
            this.GamePadState = GamePad.GetState(this.PlayerIndex);
            // Because Previous matches the current state, a button held down at creation is
            // reported as held and never as a new press.
            this.PreviousGamePadState = GamePad.GetState(this.PlayerIndex);
        }

        /// <summary>
        /// Conctructor for when adding sequencing functionality
        /// </summary>
        /// <param name="playerIndex"></param>
        /// <param name="enableSequencing"></param>
        public GamePadButtons(PlayerIndex playerIndex, bool enableSequencing)
        {
            this.PlayerIndex = playerIndex;
            // With this constructor, sequencing is on only if enableSequencing is true, and the
            // keep time defaults to 2000 ms.
            this.GamePadState = GamePad.GetState(this.PlayerIndex);
            this.PreviousGamePadState = GamePad.GetState(this.PlayerIndex);
            this.sequencingEnabled = enableSequencing;
            // Default time to keep in sequence: 2000ms (2 seconds)
            this.timeToKeepInSequence = 2000;
        }

        /// <summary>
        /// Conctructor for when adding sequencing functionality with custom time range
        /// </summary>
        /// <param name="playerIndex"></param>
        /// <param name="timeToKeepInSequence"></param>
        public GamePadButtons(PlayerIndex playerIndex, int timeToKeepInSequence)
        {
            // This constructor always turns sequencing on. The value is in milliseconds and is
            // both the base window and the per-position step in UpdateSequence.
            this.PlayerIndex = playerIndex;
            this.GamePadState = GamePad.GetState(this.PlayerIndex);
            this.PreviousGamePadState = GamePad.GetState(this.PlayerIndex);
            this.sequencingEnabled = true;
            this.timeToKeepInSequence = timeToKeepInSequence;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// This is a secondary check used to sign-in online profiles
        /// when selecting a profile from a lobby screen
        /// </summary>
        public void StorePlayer(bool isOnlineProfileRequired)
        {
            // Check to see if player is signed-in
            if (Gamer.SignedInGamers[this.PlayerIndex] == null)
            {
                // Check to see if guide is visible
                if (!Guide.IsVisible)
                    Guide.ShowSignIn(1, isOnlineProfileRequired);
            }
            else
                Profile = Gamer.SignedInGamers[this.PlayerIndex];
        }

        /// <summary>
        /// Used to update the current gamepad state and it's previous state
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // Set the previous with the current
            this.PreviousGamePadState = this.GamePadState;
            // Get the fresh current state of the gamepad
            this.GamePadState = GamePad.GetState(this.PlayerIndex);

            // The sequence is updated only after both states have been refreshed. Its press checks
            // compare this frame with the previous one, so running it earlier would record each
            // press a frame late.
            if (sequencingEnabled) UpdateSequence(gameTime);
        }
        #endregion

        #region Button Methods
        /// <summary>
        /// Returns true if a single button is pressed
        /// </summary>
        /// <returns></returns>
        public bool A()
        {
            // A press counts only on the frame the button goes from up to down. The method depends
            // on Update having moved the old state into PreviousGamePadState first.
            if (GamePadState.Buttons.A == ButtonState.Pressed && PreviousGamePadState.Buttons.A != ButtonState.Pressed)
                return true;
            else return false;
        }
        /// <summary>
        /// Returns true if single button has been pressed with an optional value 
        /// for continuously checking if the button is held
        /// </summary>
        /// <param name="IsHeld">Set IsHeld to true if button is continually being held</param>
        public bool A(bool IsHeld)
        {
            if (IsHeld)
            {
                // True only when the button was down on both of the last two updates. On the first
                // frame of a press, this returns false while A() returns true.
                if (GamePadState.Buttons.A == ButtonState.Pressed && PreviousGamePadState.Buttons.A == ButtonState.Pressed)
                    return true;
                else return false;
            }
            else
            {
                return this.A();
            }
        }
        /// <summary>
        /// Returns true if a single button is pressed
        /// </summary>
        /// <returns></returns>
        public bool B()
        {
            if (GamePadState.Buttons.B == ButtonState.Pressed && PreviousGamePadState.Buttons.B != ButtonState.Pressed)
                return true;
            else return false;
        }
        /// <summary>
        /// Returns true if single button has been pressed with an optional value 
        /// for continuously checking if the button is held
        /// </summary>
        /// <param name="IsHeld">Set IsHeld to true if button is continually being held</param>
        public bool B(bool IsHeld)
        {
            if (IsHeld)
            {
                if (GamePadState.Buttons.B == ButtonState.Pressed && PreviousGamePadState.Buttons.B == ButtonState.Pressed)
                    return true;
                else return false;
            }
            else
            {
                return this.B();
            }
        }
        /// <summary>
        /// Returns true if a single button is pressed
        /// </summary>
        /// <returns></returns>
        public bool X()
        {
            if (GamePadState.Buttons.X == ButtonState.Pressed && PreviousGamePadState.Buttons.X != ButtonState.Pressed)
                return true;
            else return false;
        }
        /// <summary>
        /// Returns true if single button has been pressed with an optional value 
        /// for continuously checking if the button is held
        /// </summary>
        /// <param name="IsHeld">Set IsHeld to true if button is continually being held</param>
        public bool X(bool IsHeld)
        {
            if (IsHeld)
            {
                if (GamePadState.Buttons.X == ButtonState.Pressed && PreviousGamePadState.Buttons.X == ButtonState.Pressed)
                    return true;
                else return false;
            }
            else
            {
                return this.X();
            }
        }
        /// <summary>
        /// Returns true if a single button is pressed
        /// </summary>
        /// <returns></returns>
        public bool Y()
        {
            if (GamePadState.Buttons.Y == ButtonState.Pressed && PreviousGamePadState.Buttons.Y != ButtonState.Pressed)
                return true;
            else return false;
        }
        /// <summary>
        /// Returns true if single button has been pressed with an optional value 
        /// for continuously checking if the button is held
        /// </summary>
        /// <param name="IsHeld">Set IsHeld to true if button is continually being held</param>
        public bool Y(bool IsHeld)
        {
            if (IsHeld)
            {
                if (GamePadState.Buttons.Y == ButtonState.Pressed && PreviousGamePadState.Buttons.Y == ButtonState.Pressed)
                    return true;
                else return false;
            }
            else
            {
                return this.Y();
            }
        }

        /// <summary>
        /// Returns true if a single button is pressed
        /// </summary>
        /// <returns></returns>
        public bool Start()
        {
            if (GamePadState.Buttons.Start == ButtonState.Pressed && PreviousGamePadState.Buttons.Start != ButtonState.Pressed)
                return true;
            else return false;
        }
        /// <summary>
        /// Returns true if single button has been pressed with an optional value 
        /// for continuously checking if the button is held
        /// </summary>
        /// <param name="IsHeld">Set IsHeld to true if button is continually being held</param>
        public bool Start(bool IsHeld)
        {
            if (IsHeld)
            {
                if (GamePadState.Buttons.Start == ButtonState.Pressed && PreviousGamePadState.Buttons.Start == ButtonState.Pressed)
                    return true;
                else return false;
            }
            else
            {
                return this.Start();
            }
        }
        /// <summary>
        /// Returns true if a single button is pressed
        /// </summary>
        /// <returns></returns>
        public bool Back()
        {
            if (GamePadState.Buttons.Back == ButtonState.Pressed && PreviousGamePadState.Buttons.Back != ButtonState.Pressed)
                return true;
            else return false;
        }
        /// <summary>
        /// Returns true if single button has been pressed with an optional value 
        /// for continuously checking if the button is held
        /// </summary>
        /// <param name="IsHeld">Set IsHeld to true if button is continually being held</param>
        public bool Back(bool IsHeld)
        {
            if (IsHeld)
            {
                if (GamePadState.Buttons.Back == ButtonState.Pressed && PreviousGamePadState.Buttons.Back == ButtonState.Pressed)
                    return true;
                else return false;
            }
            else
            {
                return this.Back();
            }
        }

        /// <summary>
        /// Returns true if a single button is pressed
        /// </summary>
        /// <returns></returns>
        public bool RightShoulder()
        {
            if (GamePadState.Buttons.RightShoulder == ButtonState.Pressed && PreviousGamePadState.Buttons.RightShoulder != ButtonState.Pressed)
                return true;
            else return false;
        }
        /// <summary>
        /// Returns true if single button has been pressed with an optional value 
        /// for continuously checking if the button is held
        /// </summary>
        /// <param name="IsHeld">Set IsHeld to true if button is continually being held</param>
        public bool RightShoulder(bool IsHeld)
        {
            if (IsHeld)
            {
                if (GamePadState.Buttons.RightShoulder == ButtonState.Pressed && PreviousGamePadState.Buttons.RightShoulder == ButtonState.Pressed)
                    return true;
                else return false;
            }
            else
            {
                return this.RightShoulder();
            }
        }

        /// <summary>
        /// Returns true if a single button is pressed
        /// </summary>
        /// <returns></returns>
        public bool LeftShoulder()
        {
            if (GamePadState.Buttons.LeftShoulder == ButtonState.Pressed && PreviousGamePadState.Buttons.LeftShoulder != ButtonState.Pressed)
                return true;
            else return false;
        }
        /// <summary>
        /// Returns true if single button has been pressed with an optional value 
        /// for continuously checking if the button is held
        /// </summary>
        /// <param name="IsHeld">Set IsHeld to true if button is continually being held</param>
        public bool LeftShoulder(bool IsHeld)
        {
            if (IsHeld)
            {
                if (GamePadState.Buttons.LeftShoulder == ButtonState.Pressed && PreviousGamePadState.Buttons.LeftShoulder == ButtonState.Pressed)
                    return true;
                else return false;
            }
            else
            {
                return this.LeftShoulder();
            }
        }

        /// <summary>
        /// Returns true if a single button is pressed
        /// </summary>
        /// <returns></returns>
        public bool DPadUp()
        {
            if (GamePadState.DPad.Up == ButtonState.Pressed && PreviousGamePadState.DPad.Up != ButtonState.Pressed)
                return true;
            else return false;
        }
        /// <summary>
        /// Returns true if single button has been pressed with an optional value 
        /// for continuously checking if the button is held
        /// </summary>
        /// <param name="IsHeld">Set IsHeld to true if button is continually being held</param>
        public bool DPadUp(bool IsHeld)
        {
            if (IsHeld)
            {
                if (GamePadState.DPad.Up == ButtonState.Pressed && PreviousGamePadState.DPad.Up == ButtonState.Pressed)
                    return true;
                else return false;
            }
            else
            {
                return this.DPadUp();
            }
        }

        /// <summary>
        /// Returns true if a single button is pressed
        /// </summary>
        /// <returns></returns>
        public bool DPadDown()
        {
            if (GamePadState.DPad.Down == ButtonState.Pressed && PreviousGamePadState.DPad.Down != ButtonState.Pressed)
                return true;
            else return false;
        }
        /// <summary>
        /// Returns true if single button has been pressed with an optional value 
        /// for continuously checking if the button is held
        /// </summary>
        /// <param name="IsHeld">Set IsHeld to true if button is continually being held</param>
        public bool DPadDown(bool IsHeld)
        {
            if (IsHeld)
            {
                if (GamePadState.DPad.Down == ButtonState.Pressed && PreviousGamePadState.DPad.Down == ButtonState.Pressed)
                    return true;
                else return false;
            }
            else
            {
                return this.DPadDown();
            }
        }

        /// <summary>
        /// Returns true if a single button is pressed
        /// </summary>
        /// <returns></returns>
        public bool DPadLeft()
        {
            if (GamePadState.DPad.Left == ButtonState.Pressed && PreviousGamePadState.DPad.Left != ButtonState.Pressed)
                return true;
            else return false;
        }
        /// <summary>
        /// Returns true if single button has been pressed with an optional value 
        /// for continuously checking if the button is held
        /// </summary>
        /// <param name="IsHeld">Set IsHeld to true if button is continually being held</param>
        public bool DPadLeft(bool IsHeld)
        {
            if (IsHeld)
            {
                if (GamePadState.DPad.Left == ButtonState.Pressed && PreviousGamePadState.DPad.Left == ButtonState.Pressed)
                    return true;
                else return false;
            }
            else
            {
                return this.DPadLeft();
            }
        }

        /// <summary>
        /// Returns true if a single button is pressed
        /// </summary>
        /// <returns></returns>
        public bool DPadRight()
        {
            if (GamePadState.DPad.Right == ButtonState.Pressed && PreviousGamePadState.DPad.Right != ButtonState.Pressed)
                return true;
            else return false;
        }
        /// <summary>
        /// Returns true if single button has been pressed with an optional value 
        /// for continuously checking if the button is held
        /// </summary>
        /// <param name="IsHeld">Set IsHeld to true if button is continually being held</param>
        public bool DPadRight(bool IsHeld)
        {
            if (IsHeld)
            {
                if (GamePadState.DPad.Right == ButtonState.Pressed && PreviousGamePadState.DPad.Right == ButtonState.Pressed)
                    return true;
                else return false;
            }
            else
            {
                return this.DPadRight();
            }
        }

        /// <summary>
        /// Returns true if a single button is pressed
        /// </summary>
        /// <returns></returns>
        public bool LeftThumbstickUp()
        {
            // A stick direction counts as newly pushed only when it goes past 0.5 this frame and
            // was below 0.5 the frame before. A value of exactly 0.5 on the previous frame matches
            // neither side, so no press is reported for that move.
            if (GamePadState.ThumbSticks.Left.Y > 0.5f && PreviousGamePadState.ThumbSticks.Left.Y < 0.5f)
                return true;
            else return false;
        }
        /// <summary>
        /// Returns true if single button has been pressed with an optional value 
        /// for continuously checking if the button is held
        /// </summary>
        /// <param name="IsHeld">Set IsHeld to true if button is continually being held</param>
        public bool LeftThumbstickUp(bool IsHeld)
        {
            if (IsHeld)
            {
                // The held form only checks the current frame against the threshold, unlike the
                // button held forms. A stick pushed over 0.5 on its first frame reports held and
                // newly pushed at the same time.
                if (GamePadState.ThumbSticks.Left.Y > 0.5f)
                    return true;
                else return false;
            }
            else
            {
                return this.LeftThumbstickUp();
            }
        }

        /// <summary>
        /// Returns true if a single button is pressed
        /// </summary>
        /// <returns></returns>
        public bool LeftThumbstickDown()
        {
            // The down and left directions mirror the up and right test with -0.5 and the
            // inequalities reversed.
            if (GamePadState.ThumbSticks.Left.Y < -0.5f && PreviousGamePadState.ThumbSticks.Left.Y > -0.5f)
                return true;
            else return false;
        }
        /// <summary>
        /// Returns true if single button has been pressed with an optional value 
        /// for continuously checking if the button is held
        /// </summary>
        /// <param name="IsHeld">Set IsHeld to true if button is continually being held</param>
        public bool LeftThumbstickDown(bool IsHeld)
        {
            if (IsHeld)
            {
                if (GamePadState.ThumbSticks.Left.Y < -0.5f)
                    return true;
                else return false;
            }
            else
            {
                return this.LeftThumbstickDown();
            }
        }

        /// <summary>
        /// Returns true if a single button is pressed
        /// </summary>
        /// <returns></returns>
        public bool LeftThumbstickRight()
        {
            if (GamePadState.ThumbSticks.Left.X > 0.5f && PreviousGamePadState.ThumbSticks.Left.X < 0.5f)
                return true;
            else return false;
        }
        /// <summary>
        /// Returns true if single button has been pressed with an optional value 
        /// for continuously checking if the button is held
        /// </summary>
        /// <param name="IsHeld">Set IsHeld to true if button is continually being held</param>
        public bool LeftThumbstickRight(bool IsHeld)
        {
            if (IsHeld)
            {
                if (GamePadState.ThumbSticks.Left.X > 0.5f)
                    return true;
                else return false;
            }
            else
            {
                return this.LeftThumbstickRight();
            }
        }

        /// <summary>
        /// Returns true if a single button is pressed
        /// </summary>
        /// <returns></returns>
        public bool LeftThumbstickLeft()
        {
            if (GamePadState.ThumbSticks.Left.X < -0.5f && PreviousGamePadState.ThumbSticks.Left.X > -0.5f)
                return true;
            else return false;
        }
        /// <summary>
        /// Returns true if single button has been pressed with an optional value 
        /// for continuously checking if the button is held
        /// </summary>
        /// <param name="IsHeld">Set IsHeld to true if button is continually being held</param>
        public bool LeftThumbstickLeft(bool IsHeld)
        {
            if (IsHeld)
            {
                if (GamePadState.ThumbSticks.Left.X < -0.5f)
                    return true;
                else return false;
            }
            else
            {
                return this.LeftThumbstickLeft();
            }
        }

        /// <summary>
        /// Returns true if a single button is pressed
        /// </summary>
        /// <returns></returns>
        public bool RightThumbstickUp()
        {
            if (GamePadState.ThumbSticks.Right.Y > 0.5f && PreviousGamePadState.ThumbSticks.Right.Y < 0.5f)
                return true;
            else return false;
        }
        /// <summary>
        /// Returns true if single button has been pressed with an optional value 
        /// for continuously checking if the button is held
        /// </summary>
        /// <param name="IsHeld">Set IsHeld to true if button is continually being held</param>
        public bool RightThumbstickUp(bool IsHeld)
        {
            if (IsHeld)
            {
                if (GamePadState.ThumbSticks.Right.Y > 0.5f)
                    return true;
                else return false;
            }
            else
            {
                return this.RightThumbstickUp();
            }
        }

        /// <summary>
        /// Returns true if a single button is pressed
        /// </summary>
        /// <returns></returns>
        public bool RightThumbstickDown()
        {
            if (GamePadState.ThumbSticks.Right.Y < -0.5f && PreviousGamePadState.ThumbSticks.Right.Y > -0.5f)
                return true;
            else return false;
        }
        /// <summary>
        /// Returns true if single button has been pressed with an optional value 
        /// for continuously checking if the button is held
        /// </summary>
        /// <param name="IsHeld">Set IsHeld to true if button is continually being held</param>
        public bool RightThumbstickDown(bool IsHeld)
        {
            if (IsHeld)
            {
                if (GamePadState.ThumbSticks.Right.Y < -0.5f)
                    return true;
                else return false;
            }
            else
            {
                return this.RightThumbstickDown();
            }
        }

        /// <summary>
        /// Returns true if a single button is pressed
        /// </summary>
        /// <returns></returns>
        public bool RightThumbstickRight()
        {
            if (GamePadState.ThumbSticks.Right.X > 0.5f && PreviousGamePadState.ThumbSticks.Right.X < 0.5f)
                return true;
            else return false;
        }
        /// <summary>
        /// Returns true if single button has been pressed with an optional value 
        /// for continuously checking if the button is held
        /// </summary>
        /// <param name="IsHeld">Set IsHeld to true if button is continually being held</param>
        public bool RightThumbstickRight(bool IsHeld)
        {
            if (IsHeld)
            {
                if (GamePadState.ThumbSticks.Right.X > 0.5f)
                    return true;
                else return false;
            }
            else
            {
                return this.RightThumbstickRight();
            }
        }

        /// <summary>
        /// Returns true if a single button is pressed
        /// </summary>
        /// <returns></returns>
        public bool RightThumbstickLeft()
        {
            if (GamePadState.ThumbSticks.Right.X < -0.5f && PreviousGamePadState.ThumbSticks.Right.X > -0.5f)
                return true;
            else return false;
        }
        /// <summary>
        /// Returns true if single button has been pressed with an optional value 
        /// for continuously checking if the button is held
        /// </summary>
        /// <param name="IsHeld">Set IsHeld to true if button is continually being held</param>
        public bool RightThumbstickLeft(bool IsHeld)
        {
            if (IsHeld)
            {
                if (GamePadState.ThumbSticks.Right.X < -0.5f)
                    return true;
                else return false;
            }
            else
            {
                return this.RightThumbstickLeft();
            }
        }

        /// <summary>
        /// Returns true if a single button is pressed
        /// </summary>
        /// <returns></returns>
        public bool LeftTrigger()
        {
            // Triggers use the same 0.5 crossing test as the sticks, on a range of 0 to 1. A
            // trigger resting at exactly 0.5 on the previous frame gives no press.
            if (GamePadState.Triggers.Left > 0.5f && PreviousGamePadState.Triggers.Left < 0.5f)
                return true;
            else return false;
        }
        /// <summary>
        /// Returns true if single button has been pressed with an optional value 
        /// for continuously checking if the button is held
        /// </summary>
        /// <param name="IsHeld">Set IsHeld to true if button is continually being held</param>
        public bool LeftTrigger(bool IsHeld)
        {
            if (IsHeld)
            {
                // True on every frame the trigger is above 0.5, including the first one.
                if (GamePadState.Triggers.Left > 0.5f)
                    return true;
                else return false;
            }
            else return this.LeftTrigger();
        }

        /// <summary>
        /// Returns true if a single button is pressed
        /// </summary>
        /// <returns></returns>
        public bool RightTrigger()
        {
            if (GamePadState.Triggers.Right > 0.5f && PreviousGamePadState.Triggers.Right < 0.5f)
                return true;
            else return false;
        }
        /// <summary>
        /// Returns true if single button has been pressed with an optional value 
        /// for continuously checking if the button is held
        /// </summary>
        /// <param name="IsHeld">Set IsHeld to true if button is continually being held</param>
        public bool RightTrigger(bool IsHeld)
        {
            if (IsHeld)
            {
                if (GamePadState.Triggers.Right > 0.5f)
                    return true;
                else return false;
            }
            else return this.RightTrigger();
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Used to keep track of button presses for sequencing events
        /// </summary>
        /// <param name="gameTime">The time the button was pressed in milliseconds</param>
        private void UpdateSequence(GameTime gameTime)
        {
            // First make sure you if there is a sequence to be updated.
            if (this.Sequence.Count > 0)
            {
                // Loop through sequence to reset it if too much time has elapsed since last button pressed
                for (int i = 0; i < this.Sequence.Count; ++i)
                {
                    // If there is too much time that has pasted since the last button, remove it and reset sequence
                    if (gameTime.TotalGameTime.TotalMilliseconds - this.Sequence[i].TimeOfButtonPress.TotalGameTime.TotalMilliseconds
                          >= timeToKeepInSequence * i + timeToKeepInSequence) // plus an extra timeToKeepInSequence on the end for more time
                        this.Sequence.RemoveAt(i--);
                }
            }

            //======================
            //  Button Pressed
            //======================
            // Now check to see if buttons have been pressed
            if (this.A()) // Add to sequence
            {
                // Buttons are checked in a fixed order, so if several are newly pressed on the
                // same frame they are added in this order and share the same GameTime. The order
                // of these checks decides their order within the sequence.
                this.Sequence.Add(new Sequence(Buttons.A, gameTime));
            }
            if (this.X()) // Add to sequence
            {
                this.Sequence.Add(new Sequence(Buttons.X, gameTime));
            }
            if (this.Y()) // Add to sequence
            {
                this.Sequence.Add(new Sequence(Buttons.Y, gameTime));
            }
            if (this.B()) // Add to sequence
            {
                this.Sequence.Add(new Sequence(Buttons.B, gameTime));
            }
            if (this.RightShoulder()) // Add to sequence
            {
                this.Sequence.Add(new Sequence(Buttons.RightShoulder, gameTime));
            }
            if (this.LeftShoulder()) // Add to sequence
            {
                this.Sequence.Add(new Sequence(Buttons.LeftShoulder, gameTime));
            }
            if (this.DPadDown()) // Add to sequence
            {
                this.Sequence.Add(new Sequence(Buttons.DPadDown, gameTime));
            }
            if (this.DPadLeft()) // Add to sequence
            {
                this.Sequence.Add(new Sequence(Buttons.DPadLeft, gameTime));
            }
            if (this.DPadRight()) // Add to sequence
            {
                this.Sequence.Add(new Sequence(Buttons.DPadRight, gameTime));
            }
            if (this.DPadUp()) // Add to sequence
            {
                this.Sequence.Add(new Sequence(Buttons.DPadUp, gameTime));
            }
            // Triggers are added as presses once they cross the 0.5 threshold, so an analog
            // trigger counts as a button in the sequence.
            if (this.LeftTrigger()) // Add to sequence
            {
                this.Sequence.Add(new Sequence(Buttons.LeftTrigger, gameTime));
            }
            if (this.RightTrigger()) // Add to sequence
            {
                this.Sequence.Add(new Sequence(Buttons.RightTrigger, gameTime));
            }
        }
        #endregion
    } // End of GamePadButtons class
}
