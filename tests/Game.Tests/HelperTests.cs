/*
 * Checks the shared helpers without any page: cash formatting, parsing slide names into their
 * enum, countdown and price-drop arithmetic, and the fallback of unhired staff types to the
 * secretary. The engine is reset only around the staff test, which uses DataManager.
 */
using System.Collections.Generic;
using Privelia;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The rules of the shared helpers that the screens rest on.
    /// </summary>
    public class HelperTests
    {
        [Fact]
        public void CashIsGroupedOrShortened()
        {
            Assert.Equal("1,234,567", 1234567L.CashToString());
            // Shortening starts above 9999: 1234567 becomes 1.23M and 45600 becomes 45.6K, while
            // 9999 stays grouped as 9,999.
            Assert.Equal("1.23M", 1234567L.CashToString(true));
            Assert.Equal("45.6K", 45600L.CashToString(true));
            Assert.Equal("9,999", 9999L.CashToString(true));
            // A negative amount keeps its sign in front of the grouped digits.
            Assert.Equal("-2,500", (-2500L).CashToString());
        }

        [Fact]
        public void SlideNamesParseToTheirEnumOrNothing()
        {
            Assert.Equal(Club_Page.Slides.Players, UtilityFunctions.EnumUtils.Parse<Club_Page.Slides>("Players").Value);
            // Parse is case sensitive and returns null for a numeric string, while ParseNotNull
            // turns null into the enum's default.
            Assert.Null(UtilityFunctions.EnumUtils.Parse<Club_Page.Slides>("players"));
            Assert.Null(UtilityFunctions.EnumUtils.Parse<Club_Page.Slides>("9"));
            Assert.Equal(default(Club_Page.Slides), UtilityFunctions.EnumUtils.ParseNotNull<Club_Page.Slides>(null));
        }

        [Fact]
        public void CountdownsAndPriceDropsFollowTheClock()
        {
            // 3725 seconds is 1 h 2 min 5 s; hours go past 24, as 90000 gives 25:00:00, and
            // negative input is clamped to zeros.
            Assert.Equal("01:02:05", Pro11Helper.SecondsToHours(3725));
            Assert.Equal("25:00:00", Pro11Helper.SecondsToHours(90000));
            Assert.Equal("00:00:00", Pro11Helper.SecondsToHours(-5));
            Player.Transfer transfer = new Player.Transfer { price = 1000, min_price = 900, drop_per_second = 3 };
            // The drop is seconds times drop_per_second, capped at price minus min_price: 10 s
            // gives 30, 100 s would give 300 but is capped at 100, and a price already at its
            // minimum gives 0.
            Assert.Equal(30, Pro11Helper.AmountPlayePriceHasBeenReduced(10f, transfer));
            Assert.Equal(100, Pro11Helper.AmountPlayePriceHasBeenReduced(100f, transfer));
            Assert.Equal(0, Pro11Helper.AmountPlayePriceHasBeenReduced(10f, new Player.Transfer { price = 900, min_price = 900, drop_per_second = 3 }));
        }

        [Fact]
        public void TheSecretarySpeaksForStaffTheClubHasNotHired()
        {
            // The engine is reset before and after, because the available staff list set here
            // lives in DataManager.Instance.
            PlayerLoop.Reset();
            DataManager.Instance.SetAvailablePersonnel(new List<int> { (int)PersonnelTypes.PRESIDENT });
            // A type in the available list maps to itself, any other type, including -1, maps to
            // the secretary, and NONE stays NONE.
            Assert.Equal(PersonnelTypes.PRESIDENT, UtilityFunctions.CheckAvailablePersonnel(PersonnelTypes.PRESIDENT));
            Assert.Equal(PersonnelTypes.SECRETARY, UtilityFunctions.CheckAvailablePersonnel((PersonnelTypes)2));
            Assert.Equal(PersonnelTypes.SECRETARY, UtilityFunctions.CheckAvailablePersonnel(-1));
            Assert.Equal(PersonnelTypes.NONE, UtilityFunctions.CheckAvailablePersonnel(PersonnelTypes.NONE));
            PlayerLoop.Reset();
        }
    }
}
