/*
 * A Food variant worth 100 points instead of 7, with a serialized ExpiryCountdown counter; it is
 * placed through Food's row and column constructor.
 */
using System.Windows;
using System.Runtime.Serialization;

namespace MetroSnake
{
    [DataContract]
    public class MegaFood : Food
    {
        public MegaFood(int row, int col)
            : base(row, col)
        {

        }

        public override int Score
        {
            get
            {
                return 100;
            }
        }

        [DataMember]
        public int ExpiryCountdown { get; set; }
    }
}
