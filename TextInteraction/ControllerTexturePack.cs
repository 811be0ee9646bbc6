/*
 * Loads a fixed set of controller button and thumbstick textures from the content pipeline into
 * static fields, so other code can reach them through the class without holding an instance.
 * Constructing an instance performs the loading.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace TextInteraction
{
    public class ControllerTexturePack
    {
        /// <summary>
        /// These are static, so every instance shares one set. They stay null until a
        /// ControllerTexturePack has been constructed, and each construction reassigns all of them.
        /// </summary>
        public static Texture2D ButtonA, ButtonB, ButtonX, ButtonY, ButtonBack, ButtonDPad, ButtonLeftShoulder, ButtonRightShoulder, ButtonLeftThumbstick, ButtonRightThumbstick, ButtonStart, ButtonLeftTrigger, ButtonRightTrigger, ButtonLeftThumbstickWithY, ButtonLeftThumbstickWithUp, ButtonLeftThumbstickWithDown;

        /// <summary>
        /// Loads each texture by asset name through the given ContentManager. If an asset is
        /// missing, Load throws ContentLoadException: fields assigned earlier in the constructor
        /// keep their new textures, and the rest keep their previous values.
        /// </summary>
        public ControllerTexturePack(ContentManager contentManager)
        {
            ButtonA = contentManager.Load<Texture2D>("xBoxControllerButtonA");
            ButtonB = contentManager.Load<Texture2D>("xBoxControllerButtonB");
            ButtonX = contentManager.Load<Texture2D>("xBoxControllerButtonX");
            ButtonY = contentManager.Load<Texture2D>("xBoxControllerButtonY");
            ButtonBack = contentManager.Load<Texture2D>("xBoxControllerBack");
            ButtonDPad = contentManager.Load<Texture2D>("xBoxControllerDPad");
            ButtonLeftShoulder = contentManager.Load<Texture2D>("xBoxControllerLeftShoulder");
            ButtonRightShoulder = contentManager.Load<Texture2D>("xBoxControllerRightShoulder");
            ButtonLeftThumbstick = contentManager.Load<Texture2D>("xBoxControllerLeftThumbstick");
            ButtonRightThumbstick = contentManager.Load<Texture2D>("xBoxControllerRightThumbstick");
            ButtonStart = contentManager.Load<Texture2D>("xBoxControllerStart");
            ButtonLeftTrigger = contentManager.Load<Texture2D>("xBoxControllerLeftTrigger");
            ButtonRightTrigger = contentManager.Load<Texture2D>("xBoxControllerRightTrigger");

            ButtonLeftThumbstickWithUp = contentManager.Load<Texture2D>("xBoxControllerLeftThumbstickWithUp");
            ButtonLeftThumbstickWithDown = contentManager.Load<Texture2D>("xBoxControllerLeftThumbstickWithDown");
            ButtonLeftThumbstickWithY = contentManager.Load<Texture2D>("xBoxControllerLeftThumbstickWithY");
        }
    }
}
