/// <summary>
/// Fills a player's four skill circles from his skill sums, given as { attack, midfield, defence,
/// goalkeeping } (an outfield player has 0 goalkeeping, a goalkeeper 0 in the other three). A
/// goalkeeper shows only the goalkeeper circle, an outfield player only the three others.
/// </summary>
public static class SkillCircleSetup
{
    /// <summary>
    /// Each circle shows its own skill: the one its circleSkillType names, or, when the circle
    /// has none set, attack, midfield, defence and goalkeeping in argument order. The best
    /// outfield skill is the dominant, coloured circle.
    /// </summary>
    public static void SetSkillCirclesFixed(int[] skills, CircleSkill circle1, CircleSkill circle2, CircleSkill circle3, CircleSkill goalkeeperCircle,
        SkillCircleConfig.SkillCircleType circleType, bool animate = false, float delay = 0f)
    {
        bool isGoalkeeper = skills[3] != 0;
        CircleSkill[] outfield = { circle1, circle2, circle3 };

        int bestType = 1;
        for (int type = 2; type <= 3; type++)
        {
            if (skills[type - 1] > skills[bestType - 1])
            {
                bestType = type;
            }
        }

        for (int i = 0; i < outfield.Length; i++)
        {
            CircleSkill circle = outfield[i];
            if (circle == null)
            {
                continue;
            }
            int type = circle.circleSkillType >= 1 && circle.circleSkillType <= 3 ? circle.circleSkillType : i + 1;
            circle.gameObject.SetActive(!isGoalkeeper);
            circle.SetupSkillCircle(type, skills[type - 1], animate, circleType, delay);
            circle.SetColors(type == bestType);
        }

        if (goalkeeperCircle != null)
        {
            goalkeeperCircle.gameObject.SetActive(isGoalkeeper);
            goalkeeperCircle.SetupSkillCircle(4, skills[3], animate, circleType, delay);
        }
    }

    /// <summary>
    /// The outfield circles are filled by rank: high gets the best skill (and that skill's
    /// circleSkillType, so callers can read which skill it is), medium the second, low the third.
    /// </summary>
    public static void SetSkillCircles(int[] skills, CircleSkill high, CircleSkill medium, CircleSkill low, CircleSkill goalkeeperCircle,
        SkillCircleConfig.SkillCircleType circleType, bool animate, float delay)
    {
        bool isGoalkeeper = skills[3] != 0;

        int[] order = { 1, 2, 3 };
        System.Array.Sort(order, (a, b) =>
        {
            int byValue = skills[b - 1].CompareTo(skills[a - 1]);
            return byValue != 0 ? byValue : a.CompareTo(b);
        });

        CircleSkill[] ranked = { high, medium, low };
        for (int rank = 0; rank < ranked.Length; rank++)
        {
            CircleSkill circle = ranked[rank];
            if (circle == null)
            {
                continue;
            }
            circle.gameObject.SetActive(!isGoalkeeper);
            circle.SetupSkillCircle(order[rank], skills[order[rank] - 1], animate, circleType, delay);
            circle.SetColors(rank == 0);
        }

        if (goalkeeperCircle != null)
        {
            goalkeeperCircle.gameObject.SetActive(isGoalkeeper);
            goalkeeperCircle.SetupSkillCircle(4, skills[3], animate, circleType, delay);
        }
    }
}
