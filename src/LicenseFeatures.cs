/*
 * Holds one license's product name, license type and optional expiry date, plus a case-insensitive
 * table of feature flags and a table of integer limits. Nearly all work goes through static arrays
 * of function pointers that the static constructor fills, so each call reads a slot, casts it back
 * to its exact signature and invokes it. The constructor sets the three values and creates both
 * tables with one shared comparer. SetFeature and SetLimit write into those tables, and the lookup
 * helpers read them back with a default supplied by the caller. IsPro, IsPremium and IsFree
 * compare the type with exact, case-sensitive equality, and the seven tier set-ups change nothing.
 */
using KaizenModel;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Management;
using System.Net.Http.Json;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using Polly;
using Polly.Retry;

namespace ObmeTor;

public partial class LicenseFeatures
{
    /// <summary>
    /// Backing value for ProductName. ReadProductNameField reads it directly and skips the getter,
    /// which gives the same result because the property is a plain pass-through.
    /// </summary>
    private string _productName;

    /// <summary>
    /// Backing value for LicenseType. The three tier checks compare it against fixed words, so a
    /// value such as "pro" or " Pro" matches no tier, and null makes every check false.
    /// </summary>
    private string _licenseType;

    /// <summary>
    /// Null means there is no expiry date. The expiry helpers must test HasValue before reading
    /// Value, because reading Value of a null throws InvalidOperationException.
    /// </summary>
    private DateTime? _validUpto;

    /// <summary>
    /// Feature flags keyed with OrdinalIgnoreCase, so "Export" and "EXPORT" reach the same entry.
    /// No method here reassigns the field after construction, so the reference returned by
    /// GetFeatures stays this instance's live table.
    /// </summary>
    private Dictionary<string, bool> _features;

    /// <summary>
    /// Integer limits keyed with the same case-insensitive comparer as the features. It is created
    /// in the constructor and not reassigned afterwards.
    /// </summary>
    private Dictionary<string, int> _limits;

    /// <summary>
    /// One slot holding ReadProductNameField. Each IntPtr here holds a static method's address, and
    /// a caller must cast it back to the same delegate* signature it was stored with, because a
    /// mismatched cast is not checked at run time.
    /// </summary>
    private static IntPtr[] ProductNameReaders;

    private static IntPtr[] LicenseTypeFieldReaders;

    private static IntPtr[] ValidUptoFieldReaders;

    /// <summary>
    /// Seven slots, used by the constructor in this order: the empty base step, three setters, the
    /// comparer, the feature table and the limit table.
    /// </summary>
    private static IntPtr[] ConstructionHelpers;

    /// <summary>
    /// Slot 0 fetches the feature table and slot 1 looks up a key with a fallback; a caller passes
    /// the result of slot 0 into slot 1.
    /// </summary>
    private static IntPtr[] FeatureLookupHelpers;

    /// <summary>
    /// Slot 0 fetches the limit table and slot 1 looks up a key with a fallback, following the same
    /// pattern as the feature lookups.
    /// </summary>
    private static IntPtr[] LimitLookupHelpers;

    /// <summary>
    /// Slot 0 reads LicenseType and slot 1 tests equality, and IsPro chains the two. Arrays B and C
    /// repeat this layout for IsPremium and IsFree, each pointing at its own copies of the same two
    /// helpers.
    /// </summary>
    private static IntPtr[] LicenseTypeCompareHelpersA;

    private static IntPtr[] LicenseTypeCompareHelpersB;

    private static IntPtr[] LicenseTypeCompareHelpersC;

    private static DateTime? SavedTimestamp;

    private static IntPtr[] ExtraHelpersA;

    private static DateTime? SavedExpiry;

    private static IntPtr[] ExtraHelpersB;

    /// <summary>
    /// Slot 0 returns the feature table and slot 1 stores a value into it; SetFeature chains the
    /// two.
    /// </summary>
    private static IntPtr[] FeatureWriteHelpers;

    private static IntPtr[] LimitWriteHelpers;

    /// <summary>
    /// Eleven slots: the instance factory, three string helpers, and the seven tier appliers for A
    /// to G in slots 4 to 10.
    /// </summary>
    private static IntPtr[] FactoryHelpers;

    /// <summary>
    /// All seven tier arrays, A to G, share one layout: slot 0 tests Pro, slot 1 Premium, slot 2
    /// sets a feature, slot 3 tests Free and slot 4 sets a limit.
    /// </summary>
    private static IntPtr[] TierHelpersA;

    private static IntPtr[] TierHelpersB;

    private static IntPtr[] TierHelpersC;

    private static IntPtr[] TierHelpersD;

    private static IntPtr[] TierHelpersE;

    private static IntPtr[] TierHelpersF;

    private static IntPtr[] TierHelpersG;

    /// <summary>
    /// Runs once, before the first instance is created or any static member is used, so every array
    /// is filled before the constructor or a property reads a slot. Each Init method assigns only
    /// its own array and reads no other, so the order of the calls below does not matter.
    /// </summary>
    static LicenseFeatures()
    {
        InitExtraHelpersA();
        InitTierHelpersG();
        InitTierHelpersF();
        InitTierHelpersE();
        InitTierHelpersD();
        InitTierHelpersC();
        InitTierHelpersB();
        InitTierHelpersA();
        InitFactoryHelpers();
        InitLimitWriteHelpers();
        InitFeatureWriteHelpers();
        InitExtraHelpersB();
        InitLicenseTypeCompareHelpersC();
        InitLicenseTypeCompareHelpersB();
        InitLicenseTypeCompareHelpersA();
        InitLimitLookupHelpers();
        InitFeatureLookupHelpers();
        InitConstructionHelpers();
        InitValidUptoFieldReaders();
        InitLicenseTypeFieldReaders();
        InitProductNameReaders();
    }

    /// <summary>
    /// Runs ConstructionHelpers slots 0 to 6 in order.
    /// </summary>
    public unsafe LicenseFeatures(string productName, string licenseType, DateTime? validUpto)
    {
        ((delegate*<object, void>)ConstructionHelpers[0])(this);
        ((delegate*<LicenseFeatures, string, void>)ConstructionHelpers[1])(this, productName);
        ((delegate*<LicenseFeatures, string, void>)ConstructionHelpers[2])(this, licenseType);
        ((delegate*<LicenseFeatures, DateTime?, void>)ConstructionHelpers[3])(this, validUpto);
        // A single OrdinalIgnoreCase instance is shared by both tables below, so feature names and
        // limit names follow the same matching rule.
        StringComparer comparer = ((delegate*<StringComparer>)ConstructionHelpers[4])();
        // Assigned straight to the field rather than through a setter slot, unlike the three
        // values set before it.
        _features = ((delegate*<IEqualityComparer<string>, Dictionary<string, bool>>)ConstructionHelpers[5])(comparer);
        _limits = ((delegate*<IEqualityComparer<string>, Dictionary<string, int>>)ConstructionHelpers[6])(comparer);
    }

    public string ProductName { get => _productName; set => _productName = value; }

    public string LicenseType { get => _licenseType; set => _licenseType = value; }

    public DateTime? ValidUpto { get => _validUpto; set => _validUpto = value; }

    /// <summary>
    /// Reads LicenseType through slot 0 and passes it with "Pro" to slot 1, which uses string ==,
    /// an ordinal and case-sensitive test. "Pro" gives true, while "pro" or null gives false.
    /// </summary>
    public unsafe bool IsPro => ((delegate*<string, string, bool>)LicenseTypeCompareHelpersA[1])(((delegate*<LicenseFeatures, string>)LicenseTypeCompareHelpersA[0])(this), "Pro");

    /// <summary>
    /// Same two steps with "Premium", using the B slots.
    /// </summary>
    public unsafe bool IsPremium => ((delegate*<string, string, bool>)LicenseTypeCompareHelpersB[1])(((delegate*<LicenseFeatures, string>)LicenseTypeCompareHelpersB[0])(this), "Premium");

    /// <summary>
    /// Same two steps with "Free", using the C slots. A type that matches none of the three words,
    /// including null, makes all three checks false.
    /// </summary>
    public unsafe bool IsFree => ((delegate*<string, string, bool>)LicenseTypeCompareHelpersC[1])(((delegate*<LicenseFeatures, string>)LicenseTypeCompareHelpersC[0])(this), "Free");

    /// <summary>
    /// Returns the stored flag when the key is present and defaultValue otherwise, so a missing key
    /// is not an error. A null key throws ArgumentNullException from the dictionary lookup.
    /// </summary>
    private static bool GetFeatureOrDefault(IReadOnlyDictionary<string, bool> features, string key, bool defaultValue) => features.GetValueOrDefault(key, defaultValue);

    /// <summary>
    /// DateTime comparison ignores Kind, so comparing this value with ValidUpto is only meaningful
    /// when ValidUpto also holds a UTC time.
    /// </summary>
    private static DateTime GetUtcNow() => DateTime.UtcNow;

    private static string GetLicenseTypeB(LicenseFeatures features) => features.LicenseType;

    private static Dictionary<string, bool> GetFeatures(LicenseFeatures features) => features._features;

    /// <summary>
    /// Sets state to 1 when the license is Premium and to 2 otherwise; for example "Premium" gives
    /// 0 + 1 = 1. The other ref parameters are not touched, and the method always returns null.
    /// </summary>
    private static string SelectPremiumState(ref int state, ref int secondState, ref int thirdState, ref object boxed, ref DateTime? date, ref DefaultInterpolatedStringHandler handler, LicenseFeatures features)
    {
        state = (features.IsPremium ? 0 : 1) + 1;
        return null;
    }

    private static DateTime? GetValidUptoA(LicenseFeatures features) => features.ValidUpto;

    /// <summary>
    /// Ordinal, case-sensitive equality. Two nulls count as equal, and null against any string does
    /// not.
    /// </summary>
    private static bool StringsEqualA(string left, string right) => left == right;

    private static DateTime? GetValidUptoB(LicenseFeatures features) => features.ValidUpto;

    /// <summary>
    /// Fills the one-slot array with the reader that returns _licenseType directly.
    /// </summary>
    private static unsafe void InitLicenseTypeFieldReaders()
    {
        LicenseTypeFieldReaders = new IntPtr[1];
        LicenseTypeFieldReaders[0] = (IntPtr)(delegate*<LicenseFeatures, string>)&ReadLicenseTypeField;
    }

    /// <summary>
    /// Writes through the public property setter rather than assigning the field.
    /// </summary>
    private static void SetProductName(LicenseFeatures features, string value) => features.ProductName = value;

    private static string GetLicenseTypeC(LicenseFeatures features) => features.LicenseType;

    private static string GetLicenseTypeA(LicenseFeatures features) => features.LicenseType;

    /// <summary>
    /// Uses whatever comparer it is given; the constructor passes OrdinalIgnoreCase.
    /// </summary>
    private static Dictionary<string, int> CreateLimitDictionary(IEqualityComparer<string> comparer) => new Dictionary<string, int>(comparer);

    private static string GetLicenseTypeD(LicenseFeatures features) => features.LicenseType;

    /// <summary>
    /// Slot 0 must be called first, because slot 1 needs the table it returns.
    /// </summary>
    private static unsafe void InitFeatureLookupHelpers()
    {
        FeatureLookupHelpers = new IntPtr[2];
        FeatureLookupHelpers[0] = (IntPtr)(delegate*<LicenseFeatures, Dictionary<string, bool>>)&GetFeatures;
        FeatureLookupHelpers[1] = (IntPtr)(delegate*<IReadOnlyDictionary<string, bool>, string, bool, bool>)&GetFeatureOrDefault;
    }

    private static bool StringsEqualB(string left, string right) => left == right;

    /// <summary>
    /// Sets state to 3 when the license is Pro and to 6 otherwise: 0 * 3 + 3 = 3 and 1 * 3 + 3 = 6.
    /// It always returns null.
    /// </summary>
    private static string SelectProState(ref int state, ref int secondState, ref int thirdState, ref object boxed, ref DateTime? date, ref DefaultInterpolatedStringHandler handler, LicenseFeatures features)
    {
        state = (features.IsPro ? 0 : 1) * 3 + 3;
        return null;
    }

    private static void SetValidUpto(LicenseFeatures features, DateTime? value) => features.ValidUpto = value;

    /// <summary>
    /// Reads the field without going through the getter; both give the same value.
    /// </summary>
    private static string ReadLicenseTypeField(LicenseFeatures features) => features._licenseType;

    /// <summary>
    /// Same two-step layout as the feature lookups, but over the limit table.
    /// </summary>
    private static unsafe void InitLimitLookupHelpers()
    {
        LimitLookupHelpers = new IntPtr[2];
        LimitLookupHelpers[0] = (IntPtr)(delegate*<LicenseFeatures, Dictionary<string, int>>)&GetLimits;
        LimitLookupHelpers[1] = (IntPtr)(delegate*<IReadOnlyDictionary<string, int>, string, int, int>)&GetLimitOrDefault;
    }

    /// <summary>
    /// Call this before GetDateValue, because Value throws when there is no date.
    /// </summary>
    private static bool HasDate(ref DateTime? date) => date.HasValue;

    /// <summary>
    /// The slot order here matches the calls in the constructor. Moving a method to another slot
    /// without changing the cast at its call site would invoke it with the wrong signature.
    /// </summary>
    private static unsafe void InitConstructionHelpers()
    {
        ConstructionHelpers = new IntPtr[7];
        ConstructionHelpers[0] = (IntPtr)(delegate*<object, void>)&RunBaseConstructor;
        ConstructionHelpers[1] = (IntPtr)(delegate*<LicenseFeatures, string, void>)&SetProductName;
        ConstructionHelpers[2] = (IntPtr)(delegate*<LicenseFeatures, string, void>)&SetLicenseType;
        ConstructionHelpers[3] = (IntPtr)(delegate*<LicenseFeatures, DateTime?, void>)&SetValidUpto;
        ConstructionHelpers[4] = (IntPtr)(delegate*<StringComparer>)&GetIgnoreCaseComparer;
        ConstructionHelpers[5] = (IntPtr)(delegate*<IEqualityComparer<string>, Dictionary<string, bool>>)&CreateFeatureDictionary;
        ConstructionHelpers[6] = (IntPtr)(delegate*<IEqualityComparer<string>, Dictionary<string, int>>)&CreateLimitDictionary;
    }

    /// <summary>
    /// The base-constructor slot: object's constructor has nothing to run.
    /// </summary>
    private static void RunBaseConstructor(object instance)
    {
    }

    /// <summary>
    /// Backs IsPro: slot 0 reads the type and slot 1 compares it.
    /// </summary>
    private static unsafe void InitLicenseTypeCompareHelpersA()
    {
        LicenseTypeCompareHelpersA = new IntPtr[2];
        LicenseTypeCompareHelpersA[0] = (IntPtr)(delegate*<LicenseFeatures, string>)&GetLicenseTypeA;
        LicenseTypeCompareHelpersA[1] = (IntPtr)(delegate*<string, string, bool>)&StringsEqualC;
    }

    private static DateTime? ReadValidUptoField(LicenseFeatures features) => features._validUpto;

    private static string ReadProductNameField(LicenseFeatures features) => features._productName;

    /// <summary>
    /// Throws InvalidOperationException when date is null, so test with HasDate first. The ref does
    /// not change the value.
    /// </summary>
    private static DateTime GetDateValue(ref DateTime? date) => date.Value;

    /// <summary>
    /// Fills the one-slot array with the reader that returns _validUpto directly.
    /// </summary>
    private static unsafe void InitValidUptoFieldReaders()
    {
        ValidUptoFieldReaders = new IntPtr[1];
        ValidUptoFieldReaders[0] = (IntPtr)(delegate*<LicenseFeatures, DateTime?>)&ReadValidUptoField;
    }

    private static void SetLicenseType(LicenseFeatures features, string value) => features.LicenseType = value;

    /// <summary>
    /// Fills the one-slot array with the reader that returns _productName directly.
    /// </summary>
    private static unsafe void InitProductNameReaders()
    {
        ProductNameReaders = new IntPtr[1];
        ProductNameReaders[0] = (IntPtr)(delegate*<LicenseFeatures, string>)&ReadProductNameField;
    }

    /// <summary>
    /// Copies ValidUpto into the caller's date, then sets state to 5 when a date is present and 4
    /// when it is null. The caller can then use the date without fetching it again. It always
    /// returns null.
    /// </summary>
    private static string SelectValidUptoState(ref int state, ref int secondState, ref int thirdState, ref object boxed, ref DateTime? date, ref DefaultInterpolatedStringHandler handler, LicenseFeatures features)
    {
        date = features.ValidUpto;
        state = (date.HasValue ? 1 : 0) + 4;
        return null;
    }

    /// <summary>
    /// The display steps: 0 reads ValidUpto, 1 reads LicenseType, 2 compares two strings, and 3 to
    /// 5 are the premium, pro and expiry state selectors.
    /// </summary>
    private static unsafe void InitExtraHelpersB()
    {
        ExtraHelpersB = new IntPtr[6];
        ExtraHelpersB[0] = (IntPtr)(delegate*<LicenseFeatures, DateTime?>)&GetValidUptoB;
        ExtraHelpersB[1] = (IntPtr)(delegate*<LicenseFeatures, string>)&GetLicenseTypeD;
        ExtraHelpersB[2] = (IntPtr)(delegate*<string, string, bool>)&StringsEqualA;
        ExtraHelpersB[3] = (IntPtr)(delegate*<ref int, ref int, ref int, ref object, ref DateTime?, ref DefaultInterpolatedStringHandler, LicenseFeatures, string>)&SelectPremiumState;
        ExtraHelpersB[4] = (IntPtr)(delegate*<ref int, ref int, ref int, ref object, ref DateTime?, ref DefaultInterpolatedStringHandler, LicenseFeatures, string>)&SelectProState;
        ExtraHelpersB[5] = (IntPtr)(delegate*<ref int, ref int, ref int, ref object, ref DateTime?, ref DefaultInterpolatedStringHandler, LicenseFeatures, string>)&SelectValidUptoState;
    }

    /// <summary>
    /// Backs IsPremium using the same layout as the A array.
    /// </summary>
    private static unsafe void InitLicenseTypeCompareHelpersB()
    {
        LicenseTypeCompareHelpersB = new IntPtr[2];
        LicenseTypeCompareHelpersB[0] = (IntPtr)(delegate*<LicenseFeatures, string>)&GetLicenseTypeB;
        LicenseTypeCompareHelpersB[1] = (IntPtr)(delegate*<string, string, bool>)&StringsEqualB;
    }

    private static bool StringsEqualC(string left, string right) => left == right;

    /// <summary>
    /// Strictly later, so equal times give false; for example, IsLater(now, now) is false.
    /// </summary>
    private static bool IsLater(DateTime left, DateTime right) => left > right;

    /// <summary>
    /// The expiry helpers: 0 reads ValidUpto, 1 tests it for a date, 2 takes the date, 3 gives the
    /// current UTC time and 4 compares two times.
    /// </summary>
    private static unsafe void InitExtraHelpersA()
    {
        ExtraHelpersA = new IntPtr[5];
        ExtraHelpersA[0] = (IntPtr)(delegate*<LicenseFeatures, DateTime?>)&GetValidUptoA;
        ExtraHelpersA[1] = (IntPtr)(delegate*<ref DateTime?, bool>)&HasDate;
        ExtraHelpersA[2] = (IntPtr)(delegate*<ref DateTime?, DateTime>)&GetDateValue;
        ExtraHelpersA[3] = (IntPtr)(delegate*<DateTime>)&GetUtcNow;
        ExtraHelpersA[4] = (IntPtr)(delegate*<DateTime, DateTime, bool>)&IsLater;
    }

    /// <summary>
    /// Returns the live table, not a copy, so writes through it change this instance.
    /// </summary>
    private static Dictionary<string, int> GetLimits(LicenseFeatures features) => features._limits;

    /// <summary>
    /// Returns the stored limit, or defaultValue when the key is absent. A stored 0 comes back as 0
    /// and is not replaced by the default.
    /// </summary>
    private static int GetLimitOrDefault(IReadOnlyDictionary<string, int> limits, string key, int defaultValue) => limits.GetValueOrDefault(key, defaultValue);

    /// <summary>
    /// Ordinal comparison that ignores case and applies no culture rules, so keys match the same
    /// way on every machine.
    /// </summary>
    private static StringComparer GetIgnoreCaseComparer() => StringComparer.OrdinalIgnoreCase;

    private static Dictionary<string, bool> CreateFeatureDictionary(IEqualityComparer<string> comparer) => new Dictionary<string, bool>(comparer);

    /// <summary>
    /// Backs IsFree using the same layout as the A array.
    /// </summary>
    private static unsafe void InitLicenseTypeCompareHelpersC()
    {
        LicenseTypeCompareHelpersC = new IntPtr[2];
        LicenseTypeCompareHelpersC[0] = (IntPtr)(delegate*<LicenseFeatures, string>)&GetLicenseTypeC;
        LicenseTypeCompareHelpersC[1] = (IntPtr)(delegate*<string, string, bool>)&StringsEqualD;
    }

    private static bool StringsEqualD(string left, string right) => left == right;

    /// <summary>
    /// Returns the same table as GetFeatures; having a separate method gives the write path its own
    /// slot.
    /// </summary>
    private static Dictionary<string, bool> GetFeaturesForWrite(LicenseFeatures features) => features._features;

    /// <summary>
    /// Indexer assignment adds a new key or overwrites an existing one. Setting the same feature
    /// twice keeps the last value instead of throwing, as Add would.
    /// </summary>
    private static void StoreFeature(Dictionary<string, bool> features, string key, bool value) => features[key] = value;

    private static unsafe void InitFeatureWriteHelpers()
    {
        FeatureWriteHelpers = new IntPtr[2];
        FeatureWriteHelpers[0] = (IntPtr)(delegate*<LicenseFeatures, Dictionary<string, bool>>)&GetFeaturesForWrite;
        FeatureWriteHelpers[1] = (IntPtr)(delegate*<Dictionary<string, bool>, string, bool, void>)&StoreFeature;
    }

    /// <summary>
    /// Fetches this instance's table from slot 0 and stores the value through slot 1. A null key
    /// throws ArgumentNullException from the dictionary.
    /// </summary>
    private unsafe void SetFeature(string key, bool value)
        => ((delegate*<Dictionary<string, bool>, string, bool, void>)FeatureWriteHelpers[1])(((delegate*<LicenseFeatures, Dictionary<string, bool>>)FeatureWriteHelpers[0])(this), key, value);

    private static Dictionary<string, int> GetLimitsForWrite(LicenseFeatures features) => features._limits;

    /// <summary>
    /// Overwrites in the same way as StoreFeature; keys that differ only in case share one entry.
    /// </summary>
    private static void StoreLimit(Dictionary<string, int> limits, string key, int value) => limits[key] = value;

    private static unsafe void InitLimitWriteHelpers()
    {
        LimitWriteHelpers = new IntPtr[2];
        LimitWriteHelpers[0] = (IntPtr)(delegate*<LicenseFeatures, Dictionary<string, int>>)&GetLimitsForWrite;
        LimitWriteHelpers[1] = (IntPtr)(delegate*<Dictionary<string, int>, string, int, void>)&StoreLimit;
    }

    /// <summary>
    /// Mirrors SetFeature, but for the limit table.
    /// </summary>
    private unsafe void SetLimit(string key, int value)
        => ((delegate*<Dictionary<string, int>, string, int, void>)LimitWriteHelpers[1])(((delegate*<LicenseFeatures, Dictionary<string, int>>)LimitWriteHelpers[0])(this), key, value);

    /// <summary>
    /// Runs the full constructor, so the returned instance starts with empty feature and limit
    /// tables.
    /// </summary>
    private static LicenseFeatures Create(string productName, string licenseType, DateTime? validUpto) => new LicenseFeatures(productName, licenseType, validUpto);

    /// <summary>
    /// Throws NullReferenceException when text is null.
    /// </summary>
    private static int GetLength(string text) => text.Length;

    /// <summary>
    /// index must lie between 0 and Length - 1; any other value throws IndexOutOfRangeException.
    /// </summary>
    private static char GetCharAt(string text, int index) => text[index];

    private static bool StringsEqualE(string left, string right) => left == right;

    /// <summary>
    /// Each ApplyTier method forwards to its matching SetUpTier. Those are empty, so applying a
    /// tier leaves both tables unchanged.
    /// </summary>
    private static void ApplyTierA(LicenseFeatures features) => SetUpTierA(features);

    private static void ApplyTierB(LicenseFeatures features) => SetUpTierB(features);

    private static void ApplyTierC(LicenseFeatures features) => SetUpTierC(features);

    private static void ApplyTierD(LicenseFeatures features) => SetUpTierD(features);

    private static void ApplyTierE(LicenseFeatures features) => SetUpTierE(features);

    private static void ApplyTierF(LicenseFeatures features) => SetUpTierF(features);

    private static void ApplyTierG(LicenseFeatures features) => SetUpTierG(features);

    // The tier set-ups. Nothing here says which features and limits each tier sets, so they
    // set none.
    private static void SetUpTierA(LicenseFeatures features) { }

    private static void SetUpTierB(LicenseFeatures features) { }

    private static void SetUpTierC(LicenseFeatures features) { }

    private static void SetUpTierD(LicenseFeatures features) { }

    private static void SetUpTierE(LicenseFeatures features) { }

    private static void SetUpTierF(LicenseFeatures features) { }

    private static void SetUpTierG(LicenseFeatures features) { }

    /// <summary>
    /// Slot 0 builds an instance, slots 1 to 3 read and compare strings, and slots 4 to 10 apply
    /// tiers A to G.
    /// </summary>
    private static unsafe void InitFactoryHelpers()
    {
        FactoryHelpers = new IntPtr[11];
        FactoryHelpers[0] = (IntPtr)(delegate*<string, string, DateTime?, LicenseFeatures>)&Create;
        FactoryHelpers[1] = (IntPtr)(delegate*<string, int>)&GetLength;
        FactoryHelpers[2] = (IntPtr)(delegate*<string, int, char>)&GetCharAt;
        FactoryHelpers[3] = (IntPtr)(delegate*<string, string, bool>)&StringsEqualE;
        FactoryHelpers[4] = (IntPtr)(delegate*<LicenseFeatures, void>)&ApplyTierA;
        FactoryHelpers[5] = (IntPtr)(delegate*<LicenseFeatures, void>)&ApplyTierB;
        FactoryHelpers[6] = (IntPtr)(delegate*<LicenseFeatures, void>)&ApplyTierC;
        FactoryHelpers[7] = (IntPtr)(delegate*<LicenseFeatures, void>)&ApplyTierD;
        FactoryHelpers[8] = (IntPtr)(delegate*<LicenseFeatures, void>)&ApplyTierE;
        FactoryHelpers[9] = (IntPtr)(delegate*<LicenseFeatures, void>)&ApplyTierF;
        FactoryHelpers[10] = (IntPtr)(delegate*<LicenseFeatures, void>)&ApplyTierG;
    }

    /// <summary>
    /// These wrappers place the instance checks into the static TierHelpersA slots. Each gives the
    /// same result as calling the property directly.
    /// </summary>
    private static bool IsProA(LicenseFeatures features) => features.IsPro;

    private static bool IsPremiumA(LicenseFeatures features) => features.IsPremium;

    /// <summary>
    /// A static method of the same class may call the private SetFeature, which is what makes this
    /// slot possible.
    /// </summary>
    private static void SetFeatureA(LicenseFeatures features, string key, bool value) => features.SetFeature(key, value);

    private static bool IsFreeA(LicenseFeatures features) => features.IsFree;

    private static void SetLimitA(LicenseFeatures features, string key, int value) => features.SetLimit(key, value);

    /// <summary>
    /// Fills TierHelpersA in the shared layout: checks in slots 0, 1 and 3, writers in slots 2 and
    /// 4.
    /// </summary>
    private static unsafe void InitTierHelpersA()
    {
        TierHelpersA = new IntPtr[5];
        TierHelpersA[0] = (IntPtr)(delegate*<LicenseFeatures, bool>)&IsProA;
        TierHelpersA[1] = (IntPtr)(delegate*<LicenseFeatures, bool>)&IsPremiumA;
        TierHelpersA[2] = (IntPtr)(delegate*<LicenseFeatures, string, bool, void>)&SetFeatureA;
        TierHelpersA[3] = (IntPtr)(delegate*<LicenseFeatures, bool>)&IsFreeA;
        TierHelpersA[4] = (IntPtr)(delegate*<LicenseFeatures, string, int, void>)&SetLimitA;
    }

    /// <summary>
    /// Same wrappers as the A set, stored in TierHelpersB.
    /// </summary>
    private static bool IsProB(LicenseFeatures features) => features.IsPro;

    private static bool IsPremiumB(LicenseFeatures features) => features.IsPremium;

    private static void SetFeatureB(LicenseFeatures features, string key, bool value) => features.SetFeature(key, value);

    private static bool IsFreeB(LicenseFeatures features) => features.IsFree;

    private static void SetLimitB(LicenseFeatures features, string key, int value) => features.SetLimit(key, value);

    /// <summary>
    /// Fills TierHelpersB in the same layout as TierHelpersA.
    /// </summary>
    private static unsafe void InitTierHelpersB()
    {
        TierHelpersB = new IntPtr[5];
        TierHelpersB[0] = (IntPtr)(delegate*<LicenseFeatures, bool>)&IsProB;
        TierHelpersB[1] = (IntPtr)(delegate*<LicenseFeatures, bool>)&IsPremiumB;
        TierHelpersB[2] = (IntPtr)(delegate*<LicenseFeatures, string, bool, void>)&SetFeatureB;
        TierHelpersB[3] = (IntPtr)(delegate*<LicenseFeatures, bool>)&IsFreeB;
        TierHelpersB[4] = (IntPtr)(delegate*<LicenseFeatures, string, int, void>)&SetLimitB;
    }

    /// <summary>
    /// Same wrappers as the A set, stored in TierHelpersC.
    /// </summary>
    private static bool IsProC(LicenseFeatures features) => features.IsPro;

    private static bool IsPremiumC(LicenseFeatures features) => features.IsPremium;

    private static void SetFeatureC(LicenseFeatures features, string key, bool value) => features.SetFeature(key, value);

    private static bool IsFreeC(LicenseFeatures features) => features.IsFree;

    private static void SetLimitC(LicenseFeatures features, string key, int value) => features.SetLimit(key, value);

    /// <summary>
    /// Fills TierHelpersC in the same layout as TierHelpersA.
    /// </summary>
    private static unsafe void InitTierHelpersC()
    {
        TierHelpersC = new IntPtr[5];
        TierHelpersC[0] = (IntPtr)(delegate*<LicenseFeatures, bool>)&IsProC;
        TierHelpersC[1] = (IntPtr)(delegate*<LicenseFeatures, bool>)&IsPremiumC;
        TierHelpersC[2] = (IntPtr)(delegate*<LicenseFeatures, string, bool, void>)&SetFeatureC;
        TierHelpersC[3] = (IntPtr)(delegate*<LicenseFeatures, bool>)&IsFreeC;
        TierHelpersC[4] = (IntPtr)(delegate*<LicenseFeatures, string, int, void>)&SetLimitC;
    }

    /// <summary>
    /// Same wrappers as the A set, stored in TierHelpersD.
    /// </summary>
    private static bool IsProD(LicenseFeatures features) => features.IsPro;

    private static bool IsPremiumD(LicenseFeatures features) => features.IsPremium;

    private static void SetFeatureD(LicenseFeatures features, string key, bool value) => features.SetFeature(key, value);

    private static bool IsFreeD(LicenseFeatures features) => features.IsFree;

    private static void SetLimitD(LicenseFeatures features, string key, int value) => features.SetLimit(key, value);

    /// <summary>
    /// Fills TierHelpersD in the same layout as TierHelpersA.
    /// </summary>
    private static unsafe void InitTierHelpersD()
    {
        TierHelpersD = new IntPtr[5];
        TierHelpersD[0] = (IntPtr)(delegate*<LicenseFeatures, bool>)&IsProD;
        TierHelpersD[1] = (IntPtr)(delegate*<LicenseFeatures, bool>)&IsPremiumD;
        TierHelpersD[2] = (IntPtr)(delegate*<LicenseFeatures, string, bool, void>)&SetFeatureD;
        TierHelpersD[3] = (IntPtr)(delegate*<LicenseFeatures, bool>)&IsFreeD;
        TierHelpersD[4] = (IntPtr)(delegate*<LicenseFeatures, string, int, void>)&SetLimitD;
    }

    /// <summary>
    /// Same wrappers as the A set, stored in TierHelpersE.
    /// </summary>
    private static bool IsProE(LicenseFeatures features) => features.IsPro;

    private static bool IsPremiumE(LicenseFeatures features) => features.IsPremium;

    private static void SetFeatureE(LicenseFeatures features, string key, bool value) => features.SetFeature(key, value);

    private static bool IsFreeE(LicenseFeatures features) => features.IsFree;

    private static void SetLimitE(LicenseFeatures features, string key, int value) => features.SetLimit(key, value);

    /// <summary>
    /// Fills TierHelpersE in the same layout as TierHelpersA.
    /// </summary>
    private static unsafe void InitTierHelpersE()
    {
        TierHelpersE = new IntPtr[5];
        TierHelpersE[0] = (IntPtr)(delegate*<LicenseFeatures, bool>)&IsProE;
        TierHelpersE[1] = (IntPtr)(delegate*<LicenseFeatures, bool>)&IsPremiumE;
        TierHelpersE[2] = (IntPtr)(delegate*<LicenseFeatures, string, bool, void>)&SetFeatureE;
        TierHelpersE[3] = (IntPtr)(delegate*<LicenseFeatures, bool>)&IsFreeE;
        TierHelpersE[4] = (IntPtr)(delegate*<LicenseFeatures, string, int, void>)&SetLimitE;
    }

    /// <summary>
    /// Same wrappers as the A set, stored in TierHelpersF.
    /// </summary>
    private static bool IsProF(LicenseFeatures features) => features.IsPro;

    private static bool IsPremiumF(LicenseFeatures features) => features.IsPremium;

    private static void SetFeatureF(LicenseFeatures features, string key, bool value) => features.SetFeature(key, value);

    private static bool IsFreeF(LicenseFeatures features) => features.IsFree;

    private static void SetLimitF(LicenseFeatures features, string key, int value) => features.SetLimit(key, value);

    /// <summary>
    /// Fills TierHelpersF in the same layout as TierHelpersA.
    /// </summary>
    private static unsafe void InitTierHelpersF()
    {
        TierHelpersF = new IntPtr[5];
        TierHelpersF[0] = (IntPtr)(delegate*<LicenseFeatures, bool>)&IsProF;
        TierHelpersF[1] = (IntPtr)(delegate*<LicenseFeatures, bool>)&IsPremiumF;
        TierHelpersF[2] = (IntPtr)(delegate*<LicenseFeatures, string, bool, void>)&SetFeatureF;
        TierHelpersF[3] = (IntPtr)(delegate*<LicenseFeatures, bool>)&IsFreeF;
        TierHelpersF[4] = (IntPtr)(delegate*<LicenseFeatures, string, int, void>)&SetLimitF;
    }

    /// <summary>
    /// Same wrappers as the A set, stored in TierHelpersG.
    /// </summary>
    private static bool IsProG(LicenseFeatures features) => features.IsPro;

    private static bool IsPremiumG(LicenseFeatures features) => features.IsPremium;

    private static void SetFeatureG(LicenseFeatures features, string key, bool value) => features.SetFeature(key, value);

    private static bool IsFreeG(LicenseFeatures features) => features.IsFree;

    /// <summary>
    /// Goes through SetLimit, so keys that differ only in case replace one another.
    /// </summary>
    private static void SetLimitG(LicenseFeatures features, string key, int value) => features.SetLimit(key, value);

    /// <summary>
    /// Fills TierHelpersG in the same layout; it is filled first in the static constructor, but no
    /// Init method depends on another.
    /// </summary>
    private static unsafe void InitTierHelpersG()
    {
        TierHelpersG = new IntPtr[5];
        TierHelpersG[0] = (IntPtr)(delegate*<LicenseFeatures, bool>)&IsProG;
        TierHelpersG[1] = (IntPtr)(delegate*<LicenseFeatures, bool>)&IsPremiumG;
        TierHelpersG[2] = (IntPtr)(delegate*<LicenseFeatures, string, bool, void>)&SetFeatureG;
        TierHelpersG[3] = (IntPtr)(delegate*<LicenseFeatures, bool>)&IsFreeG;
        TierHelpersG[4] = (IntPtr)(delegate*<LicenseFeatures, string, int, void>)&SetLimitG;
    }
}
