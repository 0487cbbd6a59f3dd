using UnityEngine;

/// <summary>
/// Stores each array as one PlayerPrefs string with parts joined by '|', so {1,2,3} is saved as
/// "1|2|3".
/// </summary>
public static class PlayerPrefsX {
// Save some Vector3 data to PlayerPrefs
public static bool SetVector3(string key, Vector3 vector)
{
    return SetFloatArray(key, new float[] { vector.x, vector.y, vector.z});
}

// Retrieve a Vector3 value from PlayerPrefs
public static Vector3 GetVector3(string key)
{
    float[] vector = GetFloatArray(key);
    // A missing key or fewer than three stored floats yields Vector3.zero; values beyond the third
    // are ignored.
    return vector.Length < 3 ? Vector3.zero : new Vector3(vector[0], vector[1], vector[2]);
}

// Save boolean array data to PlayerPrefs
public static bool SetBoolArray(string key, params bool[] boolArray)
{
    // An empty array returns false and leaves any stored value untouched.
    if (boolArray.Length == 0)
        return false;

    System.Text.StringBuilder builder = new System.Text.StringBuilder();
    for (int i = 0; i < boolArray.Length - 1; i++) {
        // Booleans are written as True or False, which Convert.ToBoolean reads back.
        builder.Append(boolArray[i]).Append("|");
    }
    builder.Append(boolArray[boolArray.Length - 1]);

    // Any exception from PlayerPrefs is reported as false instead of propagating.
    try {
        PlayerPrefs.SetString(key, builder.ToString());
    }
    catch (System.Exception e) {
        return false;
    }

    return true;
}

// Save boolean array data to PlayerPrefs with a default value and size
public static bool SetBoolArray(string key, int length, bool defaultValue)
{
    // Length 3 with true stores "True|True|True".
    if (length <= 0)
        return false;

    System.Text.StringBuilder builder = new System.Text.StringBuilder();
    for (int i = 0; i < length - 1; i++) {
        builder.Append(defaultValue).Append("|");
    }
    builder.Append(defaultValue);

    try {
        PlayerPrefs.SetString(key, builder.ToString());
    }
    catch (System.Exception e) {
        return false;
    }

    return true;
}

// Retrieve boolean array data from PlayerPrefs
public static bool[] GetBoolArray(string key)
{
    if (PlayerPrefs.HasKey(key)) {
        string[] booleans = PlayerPrefs.GetString(key).Split('|');
        bool[] boolArray = new bool[booleans.Length];

        for (int i = 0; i < booleans.Length; i++) {
            // Convert.ToBoolean throws FormatException for any part that is not True or False.
            boolArray[i] = System.Convert.ToBoolean(booleans[i]);
        }

        return boolArray;
    }

    // A missing key gives an empty array rather than null.
    return new bool[0];
}

// Retrieve boolean array data from PlayerPrefs with a default value and size
public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
{
    // When the key exists, the stored count wins and defaultSize is ignored.
    if (PlayerPrefs.HasKey(key)) {
        return GetBoolArray(key);
    }

    // A negative defaultSize makes this allocation throw.
    bool[] boolArray = new bool[defaultSize];
    for (int i = 0; i < defaultSize; i++) {
        boolArray[i] = defaultValue;
    }

    return boolArray;
}

// Retrieve boolean array data from PlayerPrefs with a default array that's returned if
// no match is found
public static bool[] GetBoolArray(string key, bool[] defaultArray)
{
    return PlayerPrefs.HasKey(key) ? GetBoolArray(key) : defaultArray;
}

// Save integer array data to PlayerPrefs
public static bool SetIntArray(string key, params int[] intArray)
{
    if (intArray.Length == 0)
        return false;

    System.Text.StringBuilder builder = new System.Text.StringBuilder();
    for (int i = 0; i < intArray.Length - 1; i++){
        builder.Append(intArray[i]).Append("|");
    }
    builder.Append(intArray[intArray.Length - 1]);

    try {
        PlayerPrefs.SetString(key, builder.ToString());
    }
    catch (System.Exception ex) {
        return false;
    }

    return true;
}

// Retrieve an integer array from PlayerPrefs.
public static int[] GetIntArray(string key)
{
    if (PlayerPrefs.HasKey(key)) {
        string[] intStrings = PlayerPrefs.GetString(key).Split('|');
        int[] intArray = new int[intStrings.Length];

        for (int i = 0; i < intStrings.Length; i++){
            // Convert.ToInt32 throws on non-numeric parts and on values outside the int range.
            intArray[i] = System.Convert.ToInt32(intStrings[i]);
        }

        return intArray;
    }

    // Unlike the bool and float readers, a missing key returns null here.
    return null;
}

// Retrieve an integer array from PlayerPrefs using a default array as fallback
public static int[] GetIntArray(string key, int[] defaultArray)
{
    return PlayerPrefs.HasKey(key) ? GetIntArray(key) : defaultArray;
}

// Retrieve an integer array from PlayerPrefs using a default size and setting the contents
// to the default value
public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
{
    // When the key exists, the stored count wins and defaultSize is ignored.
    if (PlayerPrefs.HasKey(key)) {
        return GetIntArray(key);
    }

    int[] intArray = new int[defaultSize];
    for (int i = 0; i < defaultSize; i++) {
        intArray[i] = defaultValue;
    }

    return intArray;
}

// Save a float array to PlayerPrefs
public static bool SetFloatArray(string key, params float[] floatArray)
{
    if (floatArray.Length == 0)
        return false;

    System.Text.StringBuilder builder = new System.Text.StringBuilder();
    for (int i = 0; i < floatArray.Length - 1; i++) {
        // Append and Convert.ToSingle both follow the current culture's number format, so save and
        // load must run under the same culture.
        builder.Append(floatArray[i]).Append("|");
    }
    builder.Append(floatArray[floatArray.Length - 1]);

    try {
        PlayerPrefs.SetString(key, builder.ToString());
    }
    catch (System.Exception ex) {
        return false;
    }

    return true;
}

// Retrieve a float array from PlayerPrefs
public static float[] GetFloatArray(string key)
{
    if (PlayerPrefs.HasKey(key)) {
        string[] floatStrings = PlayerPrefs.GetString(key).Split('|');
        float[] floatArray = new float[floatStrings.Length];

        for (int i = 0; i < floatStrings.Length; i++) {
            floatArray[i] = System.Convert.ToSingle(floatStrings[i]);
        }

        return floatArray;
    }

    // A missing key gives an empty array, which GetVector3 turns into Vector3.zero.
    return new float[0];
}

// Retrieve a float array from PlayerPrefs
public static float[] GetFloatArray(string key, float defaultValue, int defaultSize)
{
    // When the key exists, the stored count wins and defaultSize is ignored.
    if (PlayerPrefs.HasKey(key)) {
        return GetFloatArray(key);
    }

    float[] floatArray = new float[defaultSize];
    for (int i = 0; i < defaultSize; i++) {
        floatArray[i] = defaultValue;
    }

    return floatArray;
}

// Retrieve a float array from PlayerPrefs using a default array as fallback
public static float[] GetFloatArray(string key, float[] defaultValue)
{
    return PlayerPrefs.HasKey(key) ? GetFloatArray(key) : defaultValue;
}

// Save a string array to PlayerPrefs
//
// NOTE:    If the chosen separator is a character that exists in any of the strings, the array will
//          not be split back into the same elements.
//
//          Chars such as , | / \ are not recommended as they may very likely be present in the array.
public static bool SetStringArray(string key, char separator, params string[] stringArray)
{
    if (stringArray.Length == 0)
        return false;

    try {
        // Reading back must use this same separator, or the parts will not split apart.
        PlayerPrefs.SetString(key, string.Join(separator.ToString(), stringArray));
    }
    catch (System.Exception ex) {
        return false;
    }

    return true;
}

public static bool SetStringArray(string key, params string[] stringArray)
{
    // The newline default matches the one-argument GetStringArray reader.
    return SetStringArray(key, '\n', stringArray);
}

// Retrieve an array of strings from PlayerPrefs
public static string[] GetStringArray(string key, char separator)
{
    // A missing key gives an empty array rather than null.
    return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key).Split(separator) : new string[0];
}

// Retrieve an array of strings from PlayerPrefs using a default array as fallback
public static string[] GetStringArray(string key, char separator, string[] defaultArray)
{
    return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key).Split(separator) : defaultArray;
}

// Retireve an array of strings from PlayerPrefs. Uses a newline character as a delimiter.
public static string[] GetStringArray(string key)
{
    return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key).Split('\n') : new string[0];
}

// Retrieve an array of strings from PlayerPrefs with a default value, size and
// custom delimiter
public static string[] GetStringArray(string key, char separator, string defaultValue, int defaultSize)
{
    // When the key exists, the stored count wins and defaultSize is ignored.
    if (PlayerPrefs.HasKey(key)) {
        return PlayerPrefs.GetString(key).Split(separator);
    }

    string[] stringArray = new string[defaultSize];
    for (int i = 0; i < defaultSize; i++) {
        stringArray[i] = defaultValue;
    }

    return stringArray;
}

// Retrieve an array of strings from PlayerPrefs with a default value and size with
// the default newline (return) delimiter
public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
{
    return GetStringArray(key, '\n', defaultValue, defaultSize);
}
}
