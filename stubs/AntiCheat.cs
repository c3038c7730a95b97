// Stand-in for the anti-cheat plug-in (CodeStage.AntiCheat): each obscured type holds its plain value,
// and ObscuredPrefs stores plain values in PlayerPrefs.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        int value;
        public static implicit operator ObscuredInt(int v) { return new ObscuredInt { value = v }; }
        public static implicit operator int(ObscuredInt o) { return o.value; }
        public override string ToString() { return value.ToString(); }
    }

    public struct ObscuredFloat
    {
        float value;
        public static implicit operator ObscuredFloat(float v) { return new ObscuredFloat { value = v }; }
        public static implicit operator float(ObscuredFloat o) { return o.value; }
        public override string ToString() { return value.ToString(); }
    }

    public struct ObscuredBool
    {
        bool value;
        public static implicit operator ObscuredBool(bool v) { return new ObscuredBool { value = v }; }
        public static implicit operator bool(ObscuredBool o) { return o.value; }
        public override string ToString() { return value.ToString(); }
    }

    public struct ObscuredString
    {
        string value;
        public static implicit operator ObscuredString(string v) { return new ObscuredString { value = v }; }
        public static implicit operator string(ObscuredString o) { return o.value; }
        public static bool operator ==(ObscuredString a, ObscuredString b) { return a.value == b.value; }
        public static bool operator !=(ObscuredString a, ObscuredString b) { return a.value != b.value; }
        public static bool operator ==(string a, ObscuredString b) { return a == b.value; }
        public static bool operator !=(string a, ObscuredString b) { return a != b.value; }
        public override bool Equals(object o) { return o is ObscuredString s && s.value == value; }
        public override int GetHashCode() { return value == null ? 0 : value.GetHashCode(); }
        public override string ToString() { return value; }
    }

    public static class ObscuredPrefs
    {
        public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
        public static int GetInt(string key) { return PlayerPrefs.GetInt(key); }
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
        public static string GetString(string key) { return PlayerPrefs.GetString(key); }
        public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
        public static bool GetBool(string key) { return PlayerPrefs.GetInt(key) == 1; }
        public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
    }
}
