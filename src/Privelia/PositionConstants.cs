using System.Collections.Generic;

namespace Privelia
{
    /// <summary>
    /// Fixed facts of a line-up: how many players start and sit on the bench, and which
    /// MatchPlayer.FieldPositions make up each line. The strength sums, the position colours and
    /// the player boxes all group positions this way.
    /// </summary>
    public static class PositionConstants
    {
        public const int MAX_STARTERS = 11;
        public const int MAX_SUBSTITUTES = 5;

        /// <summary>
        /// Pitch slots run from GK (1) to FCR (24); SUB1 (25) to SUB5 (29) are the bench.
        /// </summary>
        public const int LAST_PITCH_POSITION = (int)MatchPlayer.FieldPositions.FCR;

        public static readonly List<MatchPlayer.FieldPositions> FORWARD_POSITIONS = new List<MatchPlayer.FieldPositions>
        {
            MatchPlayer.FieldPositions.FCL, MatchPlayer.FieldPositions.FC, MatchPlayer.FieldPositions.FCR
        };

        /// <summary>
        /// Only the back row counts as defence; defensive midfielders (DML to DMR) count as
        /// midfield.
        /// </summary>
        public static readonly List<MatchPlayer.FieldPositions> DEFENDER_POSITIONS = new List<MatchPlayer.FieldPositions>
        {
            MatchPlayer.FieldPositions.DL, MatchPlayer.FieldPositions.DCL, MatchPlayer.FieldPositions.DC,
            MatchPlayer.FieldPositions.DCR, MatchPlayer.FieldPositions.DR
        };

        public static readonly List<MatchPlayer.FieldPositions> BENCH_POSITIONS = new List<MatchPlayer.FieldPositions>
        {
            MatchPlayer.FieldPositions.SUB1, MatchPlayer.FieldPositions.SUB2, MatchPlayer.FieldPositions.SUB3,
            MatchPlayer.FieldPositions.SUB4, MatchPlayer.FieldPositions.SUB5
        };
    }
}
