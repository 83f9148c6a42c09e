/*
 * Player options for sound, vibration and control layout, marked for serialization; a new instance
 * turns sound and vibration on and picks arrow keys.
 */
using System.Runtime.Serialization;

namespace MetroSnake
{
    [DataContract]
    public class GameSettings
    {
        public GameSettings()
        {
            
            Sounds = true;
            Vibrations = true;
            KeysLayout = KeysLayouts.ArrowKeys;
        }

        [DataMember]
        public bool Sounds { get; set; }
        [DataMember]
        public bool Vibrations { get; set; }
        [DataMember]
        public KeysLayouts KeysLayout { get; set; }
    }
}
