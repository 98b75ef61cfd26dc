namespace Privelia.Tools
{
    /// <summary>
    /// Line-up rules shared by the tactics field, the transfer line-up and the position charts:
    /// which line a slot belongs to, and which of a player's skill sums counts there.
    /// </summary>
    public static class Tactics
    {
        /// <summary>
        /// GK to FCR, the 24 slots on the pitch; bench, SUBOUT and NONE are not.
        /// </summary>
        public static bool IsPitchPosition(MatchPlayer.FieldPositions position)
        {
            return (int)position >= (int)MatchPlayer.FieldPositions.GK && (int)position <= PositionConstants.LAST_PITCH_POSITION;
        }

        public static bool IsBenchPosition(MatchPlayer.FieldPositions position)
        {
            return PositionConstants.BENCH_POSITIONS.Contains(position);
        }

        /// <summary>
        /// The line of a pitch slot: FCL, FC and FCR attack, the back row (DL to DR) defends, GK
        /// keeps goal and every other slot, defensive and offensive midfield included, is
        /// midfield. Bench slots are listed by the skill their box shows: SUB1 keeper, SUB2
        /// defender, SUB3 and SUB4 midfield, SUB5 attacker.
        /// </summary>
        public static PlayerPosition LineOfPosition(MatchPlayer.FieldPositions position)
        {
            if (position == MatchPlayer.FieldPositions.GK || position == MatchPlayer.FieldPositions.SUB1)
            {
                return PlayerPosition.Goalkeeper;
            }
            if (PositionConstants.FORWARD_POSITIONS.Contains(position) || position == MatchPlayer.FieldPositions.SUB5)
            {
                return PlayerPosition.Attacker;
            }
            if (PositionConstants.DEFENDER_POSITIONS.Contains(position) || position == MatchPlayer.FieldPositions.SUB2)
            {
                return PlayerPosition.Defender;
            }
            return PlayerPosition.Midfielder;
        }

        /// <summary>
        /// The skill sum a player adds to the team strength in that slot, e.g. skillSum.attack at
        /// FC and skillSum.midfield at DMCL.
        /// </summary>
        public static int SkillForPosition(Player player, MatchPlayer.FieldPositions position)
        {
            if (player == null || player.skillSum == null)
            {
                return 0;
            }
            switch (LineOfPosition(position))
            {
                case PlayerPosition.Attacker:
                    return player.skillSum.attack;
                case PlayerPosition.Defender:
                    return player.skillSum.defense;
                case PlayerPosition.Goalkeeper:
                    return player.skillSum.goalkeeper;
                default:
                    return player.skillSum.midfield;
            }
        }

        /// <summary>
        /// The line a player type is made for: goalkeepers in goal, defenders and fullbacks in
        /// defence, midfielders and wingers in midfield, forwards in attack.
        /// </summary>
        public static PlayerPosition LineOfPlayerType(Player.PlayerType type)
        {
            switch (type)
            {
                case Player.PlayerType.technical_goalkeeper:
                case Player.PlayerType.powerful_goalkeeper:
                case Player.PlayerType.committed_goalkeeper:
                    return PlayerPosition.Goalkeeper;
                case Player.PlayerType.technical_defender:
                case Player.PlayerType.powerful_defender:
                case Player.PlayerType.committed_defender:
                case Player.PlayerType.technical_fullback:
                case Player.PlayerType.powerful_fullback:
                case Player.PlayerType.committed_fullback:
                    return PlayerPosition.Defender;
                case Player.PlayerType.technical_forward:
                case Player.PlayerType.powerful_forward:
                case Player.PlayerType.committed_forward:
                    return PlayerPosition.Attacker;
                default:
                    return PlayerPosition.Midfielder;
            }
        }

        /// <summary>
        /// Vertical step of the stance layout: a row moves by a whole number of these.
        /// </summary>
        public const float STANCE_STEP = 6.5f;

        // Steps per mentality 1 (catenaccio) to 7 (all-out attack); 4 is the unshifted layout.
        private static readonly int[] FORWARD_STANCE_STEPS = { -3, -2, -1, 0, 0, 1, 2 };
        private static readonly int[] OUTFIELD_STANCE_STEPS = { -3, -2, -1, 0, 2, 4, 8 };

        /// <summary>
        /// How far a line moves up (positive) or down for a mentality: forwards move less than the
        /// rows behind them, e.g. mentality 7 lifts the forwards by 13 and the other outfield rows
        /// by 52. Mentalities outside 1 to 7 give 0.
        /// </summary>
        public static float StanceShift(int mentality, bool forwards)
        {
            if (mentality < 1 || mentality > 7)
            {
                return 0f;
            }
            int steps = forwards ? FORWARD_STANCE_STEPS[mentality - 1] : OUTFIELD_STANCE_STEPS[mentality - 1];
            return steps * STANCE_STEP;
        }
    }
}
