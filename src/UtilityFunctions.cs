using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Small helpers shared by the views: money labels, colours from hex strings, parenting and
/// layers, the staff member who speaks in a staff message, and enum parsing.
/// </summary>
public static class UtilityFunctions
{
    /// <summary>
    /// Formats an amount of money with thousand separators, e.g. 1234567 gives "1,234,567".
    /// shorten abbreviates large amounts for small labels: 1234567 gives "1.23M", 45600 gives
    /// "45.6K"; amounts below 10,000 stay whole. format replaces the number format (for the
    /// shortened amount too, e.g. "n0" turns 1.5M into "2M"). showPlusIfPositive puts a "+" before
    /// an amount above zero; a negative amount always keeps its "-".
    /// </summary>
    public static string CashToString(this long value, bool shorten = false, string format = null, bool showPlusIfPositive = false)
    {
        string text;
        long magnitude = Math.Abs(value);
        if (shorten && magnitude >= 1000000)
        {
            text = (value / 1000000d).ToString(format ?? "0.##", CultureInfo.InvariantCulture) + "M";
        }
        else if (shorten && magnitude >= 10000)
        {
            text = (value / 1000d).ToString(format ?? "0.#", CultureInfo.InvariantCulture) + "K";
        }
        else
        {
            text = value.ToString(format ?? "n0", CultureInfo.InvariantCulture);
        }

        if (showPlusIfPositive && value > 0)
        {
            text = "+" + text;
        }
        return text;
    }

    /// <summary>
    /// For values counted up in a tween: the value is rounded to whole money first.
    /// </summary>
    public static string CashToString(float value)
    {
        return CashToString((long)Math.Round(value));
    }

    /// <summary>
    /// "RRGGBB" or "RRGGBBAA", with or without a leading "#"; case does not matter. A missing or
    /// malformed string gives white, so a club without kit colours still shows.
    /// </summary>
    public static Color HexToColor(string hex)
    {
        byte r, g, b, a;
        if (!TryParseHex(hex, out r, out g, out b, out a))
        {
            return new Color(1f, 1f, 1f, 1f);
        }
        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }

    /// <summary>
    /// As HexToColor(hex), with the alpha given as 0 to 255 instead of read from the string.
    /// </summary>
    public static Color HexToColor(string hex, int alpha)
    {
        Color color = HexToColor(hex);
        color.a = Mathf.Clamp(alpha, 0, 255) / 255f;
        return color;
    }

    private static bool TryParseHex(string hex, out byte r, out byte g, out byte b, out byte a)
    {
        r = g = b = a = 255;
        if (string.IsNullOrEmpty(hex))
        {
            return false;
        }
        string digits = hex.Trim().TrimStart('#');
        if (digits.Length != 6 && digits.Length != 8)
        {
            return false;
        }
        return byte.TryParse(digits.Substring(0, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out r)
            && byte.TryParse(digits.Substring(2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out g)
            && byte.TryParse(digits.Substring(4, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b)
            && (digits.Length == 6 || byte.TryParse(digits.Substring(6, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out a));
    }

    /// <summary>
    /// Black text on a light background, white text on a dark one (by perceived brightness).
    /// </summary>
    public static Color GetTextColorFromBG(Color32 background)
    {
        float brightness = (0.299f * background.r + 0.587f * background.g + 0.114f * background.b) / 255f;
        return brightness > 0.5f ? new Color(0f, 0f, 0f, 1f) : new Color(1f, 1f, 1f, 1f);
    }

    /// <summary>
    /// Puts child under parent keeping its local layout values (not its world position) and at
    /// scale 1, as a freshly instantiated prefab is added to a list or layout.
    /// </summary>
    public static void SetGameObjectParent(this Transform child, Transform parent)
    {
        child.SetParent(parent, false);
        child.localScale = Vector3.one;
    }

    public static void SetGameObjectParent(this GameObject child, GameObject parent)
    {
        SetGameObjectParent(child.transform, parent.transform);
    }

    public static void SetGameObjectParent(this GameObject child, Transform parent)
    {
        SetGameObjectParent(child.transform, parent);
    }

    public static void SetGameObjectParent(this Transform child, GameObject parent)
    {
        SetGameObjectParent(child, parent.transform);
    }

    /// <summary>
    /// Puts the object and everything below it on the given layer, e.g. to draw a 3D model with a
    /// camera that only renders that layer.
    /// </summary>
    public static void ChangeLayersRecursively(this Transform root, int layer)
    {
        root.gameObject.layer = layer;
        foreach (Transform child in root)
        {
            ChangeLayersRecursively(child, layer);
        }
    }

    /// <summary>
    /// Removes every child: they leave the parent at once (so what is added next is the only
    /// child) and are destroyed.
    /// </summary>
    public static void Clear(this Transform parent)
    {
        List<Transform> children = new List<Transform>();
        foreach (Transform child in parent)
        {
            children.Add(child);
        }
        foreach (Transform child in children)
        {
            child.SetParent(null, false);
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// The first object of that name anywhere below root (children before grandchildren), or
    /// null.
    /// </summary>
    public static Transform FindChildDeep(this Transform root, string name)
    {
        foreach (Transform child in root)
        {
            if (child.name == name)
            {
                return child;
            }
        }
        foreach (Transform child in root)
        {
            Transform found = child.FindChildDeep(name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// Makes a UI object fill its parent: anchors at the parent's corners, no offsets, scale 1.
    /// </summary>
    public static void StretchTransform(this Transform target)
    {
        target.localScale = Vector3.one;
        RectTransform rect = target as RectTransform;
        if (rect == null)
        {
            return;
        }
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        rect.offsetMin = Vector2.zero;
        rect.offsetMax = Vector2.zero;
    }

    /// <summary>
    /// "fc united" gives "Fc united"; null and "" come back unchanged.
    /// </summary>
    public static string FirstCharToUpper(this string input)
    {
        if (string.IsNullOrEmpty(input))
        {
            return input;
        }
        return char.ToUpper(input[0]) + input.Substring(1);
    }

    /// <summary>
    /// The staff member who speaks for the requested one: the requested member when the club has
    /// hired them (DataManager.AVAILABLEPERSONNEL), otherwise the secretary, whom every club has.
    /// NONE stays NONE.
    /// </summary>
    public static PersonnelTypes CheckAvailablePersonnel(PersonnelTypes requested)
    {
        if (requested == PersonnelTypes.NONE)
        {
            return PersonnelTypes.NONE;
        }
        if (requested != PersonnelTypes.SECRETARY
            && DataManager.Instance.AVAILABLEPERSONNEL != null
            && DataManager.Instance.AVAILABLEPERSONNEL.Contains((int)requested))
        {
            return requested;
        }
        return PersonnelTypes.SECRETARY;
    }

    /// <summary>
    /// As above for the server's personnel_type number; a number that names no staff member
    /// (such as -1 for a message from the game) is answered by the secretary.
    /// </summary>
    public static PersonnelTypes CheckAvailablePersonnel(int personnelType)
    {
        if (personnelType < (int)PersonnelTypes.PRESIDENT || personnelType > (int)PersonnelTypes.SECRETARY)
        {
            return PersonnelTypes.SECRETARY;
        }
        return CheckAvailablePersonnel((PersonnelTypes)personnelType);
    }

    /// <summary>
    /// The picture of the staff member who speaks for the requested one, from IconsConfig.staff
    /// (or staffSmall for the small inbox icon), which hold the eight staff in personnel_type
    /// order. Null when the config has no picture for them.
    /// </summary>
    public static Sprite CheckAvailablePersonnelSprite(PersonnelTypes requested, bool small = false)
    {
        PersonnelTypes personnel = CheckAvailablePersonnel(requested);
        Sprite[] sprites = small ? ConfigManager.Instance.iconsConfig.staffSmall : ConfigManager.Instance.iconsConfig.staff;
        int index = (int)personnel - 1;
        if (sprites == null || index < 0 || index >= sprites.Length)
        {
            return null;
        }
        return sprites[index];
    }

    /// <summary>
    /// The localized title of the staff member who speaks for the requested one.
    /// </summary>
    public static string CheckAvailablePersonnelTitel(PersonnelTypes requested)
    {
        return LocalizeHelper.StaffTitle(CheckAvailablePersonnel(requested));
    }

    public static class EnumUtils
    {
        /// <summary>
        /// The member of T with exactly this name, or null when there is none.
        /// </summary>
        public static T? Parse<T>(string name) where T : struct, Enum
        {
            T value;
            if (!string.IsNullOrEmpty(name) && Enum.TryParse<T>(name, false, out value) && Enum.IsDefined(typeof(T), value))
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// As Parse, but a name that matches no member gives default(T), the member numbered 0.
        /// </summary>
        public static T ParseNotNull<T>(string name) where T : struct, Enum
        {
            return Parse<T>(name) ?? default(T);
        }
    }
}
