// SteamVR stand-in: a trigger action that the device's Press() sets off.
namespace Valve.VR
{
    public enum SteamVR_Input_Sources { Any }

    public class SteamVR_Action_Boolean
    {
        public delegate void StateDownHandler(SteamVR_Action_Boolean fromAction, SteamVR_Input_Sources fromSource);

        StateDownHandler listeners;

        /// <summary>
        /// The input source is ignored here, while SteamVR keeps listeners for each source.
        /// </summary>
        public void AddOnStateDownListener(StateDownHandler handler, SteamVR_Input_Sources inputSource) => listeners += handler;
        public void RemoveOnStateDownListener(StateDownHandler handler, SteamVR_Input_Sources inputSource) => listeners -= handler;
        public void Press() => listeners?.Invoke(this, SteamVR_Input_Sources.Any);
    }
}
