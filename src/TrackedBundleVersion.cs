/*
 * Holds a fixed list of build version records and marks one as current. Each static field pairs a
 * version string with an integer that counts up from 0 in declaration order. The constructor
 * appends the same fields to history in that same order, so each record's integer equals its index
 * there. Current reads the current field of the shared Instance.
 */
using System.Collections;

public class TrackedBundleVersion
{
	public static readonly string bundleIdentifier = "com.obderen.dornenix";

	/// <summary>
	/// Untyped ArrayList, so readers must cast each element back to TrackedBundleVersionInfo; after
	/// construction it holds 66 entries, index 0 being 0.00.001 and index 65 being 1.03.504. It is
	/// a public mutable field, so changes made through Instance are seen by every reader of
	/// Instance.history.
	/// </summary>
	public ArrayList history = new ArrayList();

	/// <summary>
	/// Points at 1.03.503, ordinal 63, which is not the last record: 1.09.001 (64) and 1.03.504
	/// (65) follow it in history, so the newest entry in the list is not the current one.
	/// </summary>
	public TrackedBundleVersionInfo current = TrackedBundleVersion.Version_1_03_503;

	/// <summary>
	/// First record, ordinal 0; the integers from here to 65 rise by one per field and are not
	/// derived from the version text.
	/// </summary>
	public static readonly TrackedBundleVersionInfo Version_0_00_001 = new TrackedBundleVersionInfo("0.00.001", 0);

	public static readonly TrackedBundleVersionInfo Version_0_00_002 = new TrackedBundleVersionInfo("0.00.002", 1);

	/// <summary>
	/// A two-part string sits among three-part ones, and the strings use mixed formats (1.00,
	/// 1.0.0, 1.01.000), so comparing them as text or by part count does not reproduce the ordinal
	/// order.
	/// </summary>
	public static readonly TrackedBundleVersionInfo Version_1_00 = new TrackedBundleVersionInfo("1.00", 2);

	/// <summary>
	/// 0.0.001 gets ordinal 3 after 1.00 at 2, so ordinals follow the order of this list, not the
	/// size of the version number.
	/// </summary>
	public static readonly TrackedBundleVersionInfo Version_0_0_001 = new TrackedBundleVersionInfo("0.0.001", 3);

	public static readonly TrackedBundleVersionInfo Version_1_0_0 = new TrackedBundleVersionInfo("1.0.0", 4);

	public static readonly TrackedBundleVersionInfo Version_1_0_1 = new TrackedBundleVersionInfo("1.0.1", 5);

	public static readonly TrackedBundleVersionInfo Version_1_0_2 = new TrackedBundleVersionInfo("1.0.2", 6);

	public static readonly TrackedBundleVersionInfo Version_1_0_3 = new TrackedBundleVersionInfo("1.0.3", 7);

	public static readonly TrackedBundleVersionInfo Version_0_0_002 = new TrackedBundleVersionInfo("0.0.002", 8);

	public static readonly TrackedBundleVersionInfo Version_1_0_4 = new TrackedBundleVersionInfo("1.0.4", 9);

	public static readonly TrackedBundleVersionInfo Version_1_01_000 = new TrackedBundleVersionInfo("1.01.000", 10);

	public static readonly TrackedBundleVersionInfo Version_1_01_001 = new TrackedBundleVersionInfo("1.01.001", 11);

	public static readonly TrackedBundleVersionInfo Version_1_01_002 = new TrackedBundleVersionInfo("1.01.002", 12);

	public static readonly TrackedBundleVersionInfo Version_1_01_003 = new TrackedBundleVersionInfo("1.01.003", 13);

	/// <summary>
	/// Three-part 1.0.x entries interleave with the 1.01.xxx series: 1.0.5 is 14, between 1.01.003
	/// at 13 and 1.01.004 at 15.
	/// </summary>
	public static readonly TrackedBundleVersionInfo Version_1_0_5 = new TrackedBundleVersionInfo("1.0.5", 14);

	public static readonly TrackedBundleVersionInfo Version_1_01_004 = new TrackedBundleVersionInfo("1.01.004", 15);

	public static readonly TrackedBundleVersionInfo Version_1_01_005 = new TrackedBundleVersionInfo("1.01.005", 16);

	public static readonly TrackedBundleVersionInfo Version_1_01_006 = new TrackedBundleVersionInfo("1.01.006", 17);

	public static readonly TrackedBundleVersionInfo Version_1_01_007 = new TrackedBundleVersionInfo("1.01.007", 18);

	public static readonly TrackedBundleVersionInfo Version_1_0_8 = new TrackedBundleVersionInfo("1.0.8", 19);

	public static readonly TrackedBundleVersionInfo Version_1_01_009 = new TrackedBundleVersionInfo("1.01.009", 20);

	public static readonly TrackedBundleVersionInfo Version_1_02_001 = new TrackedBundleVersionInfo("1.02.001", 21);

	/// <summary>
	/// The 1.00.xxx series starts at 22, after 1.02.001 at 21.
	/// </summary>
	public static readonly TrackedBundleVersionInfo Version_1_00_001 = new TrackedBundleVersionInfo("1.00.001", 22);

	public static readonly TrackedBundleVersionInfo Version_1_00_002 = new TrackedBundleVersionInfo("1.00.002", 23);

	public static readonly TrackedBundleVersionInfo Version_1_00_003 = new TrackedBundleVersionInfo("1.00.003", 24);

	public static readonly TrackedBundleVersionInfo Version_1_00_004 = new TrackedBundleVersionInfo("1.00.004", 25);

	public static readonly TrackedBundleVersionInfo Version_1_00_005 = new TrackedBundleVersionInfo("1.00.005", 26);

	public static readonly TrackedBundleVersionInfo Version_1_02_002 = new TrackedBundleVersionInfo("1.02.002", 27);

	public static readonly TrackedBundleVersionInfo Version_1_02_003 = new TrackedBundleVersionInfo("1.02.003", 28);

	/// <summary>
	/// 1.02.005 takes 29 while 1.02.004 appears only at 51, so ordinals within one series are not
	/// in patch order either.
	/// </summary>
	public static readonly TrackedBundleVersionInfo Version_1_02_005 = new TrackedBundleVersionInfo("1.02.005", 29);

	public static readonly TrackedBundleVersionInfo Version_1_0_9 = new TrackedBundleVersionInfo("1.0.9", 30);

	public static readonly TrackedBundleVersionInfo Version_1_02_009 = new TrackedBundleVersionInfo("1.02.009", 31);

	public static readonly TrackedBundleVersionInfo Version_1_00_007 = new TrackedBundleVersionInfo("1.00.007", 32);

	public static readonly TrackedBundleVersionInfo Version_1_02_000 = new TrackedBundleVersionInfo("1.02.000", 33);

	public static readonly TrackedBundleVersionInfo Version_1_02_010 = new TrackedBundleVersionInfo("1.02.010", 34);

	public static readonly TrackedBundleVersionInfo Version_1_02_011 = new TrackedBundleVersionInfo("1.02.011", 35);

	public static readonly TrackedBundleVersionInfo Version_1_02_012 = new TrackedBundleVersionInfo("1.02.012", 36);

	public static readonly TrackedBundleVersionInfo Version_1_02_013 = new TrackedBundleVersionInfo("1.02.013", 37);

	public static readonly TrackedBundleVersionInfo Version_1_02_014 = new TrackedBundleVersionInfo("1.02.014", 38);

	public static readonly TrackedBundleVersionInfo Version_1_02_015 = new TrackedBundleVersionInfo("1.02.015", 39);

	public static readonly TrackedBundleVersionInfo Version_1_02_016 = new TrackedBundleVersionInfo("1.02.016", 40);

	public static readonly TrackedBundleVersionInfo Version_1_02_017 = new TrackedBundleVersionInfo("1.02.017", 41);

	public static readonly TrackedBundleVersionInfo Version_1_02_018 = new TrackedBundleVersionInfo("1.02.018", 42);

	public static readonly TrackedBundleVersionInfo Version_1_02_019 = new TrackedBundleVersionInfo("1.02.019", 43);

	public static readonly TrackedBundleVersionInfo Version_1_02_020 = new TrackedBundleVersionInfo("1.02.020", 44);

	public static readonly TrackedBundleVersionInfo Version_1_02_021 = new TrackedBundleVersionInfo("1.02.021", 45);

	public static readonly TrackedBundleVersionInfo Version_1_02_022 = new TrackedBundleVersionInfo("1.02.022", 46);

	public static readonly TrackedBundleVersionInfo Version_1_02_023 = new TrackedBundleVersionInfo("1.02.023", 47);

	/// <summary>
	/// 1.08.000 at 48 is followed by 1.00.000 at 49 and 1.01.008 at 50, which fills the gap between
	/// 1.01.007 (18) and 1.01.009 (20).
	/// </summary>
	public static readonly TrackedBundleVersionInfo Version_1_08_000 = new TrackedBundleVersionInfo("1.08.000", 48);

	public static readonly TrackedBundleVersionInfo Version_1_00_000 = new TrackedBundleVersionInfo("1.00.000", 49);

	public static readonly TrackedBundleVersionInfo Version_1_01_008 = new TrackedBundleVersionInfo("1.01.008", 50);

	public static readonly TrackedBundleVersionInfo Version_1_02_004 = new TrackedBundleVersionInfo("1.02.004", 51);

	public static readonly TrackedBundleVersionInfo Version_1_02_006 = new TrackedBundleVersionInfo("1.02.006", 52);

	public static readonly TrackedBundleVersionInfo Version_1_02_007 = new TrackedBundleVersionInfo("1.02.007", 53);

	public static readonly TrackedBundleVersionInfo Version_1_1_1 = new TrackedBundleVersionInfo("1.1.1", 54);

	public static readonly TrackedBundleVersionInfo Version_1_02_024 = new TrackedBundleVersionInfo("1.02.024", 55);

	public static readonly TrackedBundleVersionInfo Version_1_03_000 = new TrackedBundleVersionInfo("1.03.000", 56);

	public static readonly TrackedBundleVersionInfo Version_1_03_001 = new TrackedBundleVersionInfo("1.03.001", 57);

	/// <summary>
	/// 1.09.000 (58) and later 1.09.001 (64) are interleaved with the 1.03 series.
	/// </summary>
	public static readonly TrackedBundleVersionInfo Version_1_09_000 = new TrackedBundleVersionInfo("1.09.000", 58);

	public static readonly TrackedBundleVersionInfo Version_1_03_002 = new TrackedBundleVersionInfo("1.03.002", 59);

	/// <summary>
	/// The 1.03 series jumps from 002 to 500; 500 to 504 take ordinals 60 to 63 and 65.
	/// </summary>
	public static readonly TrackedBundleVersionInfo Version_1_03_500 = new TrackedBundleVersionInfo("1.03.500", 60);

	public static readonly TrackedBundleVersionInfo Version_1_03_501 = new TrackedBundleVersionInfo("1.03.501", 61);

	public static readonly TrackedBundleVersionInfo Version_1_03_502 = new TrackedBundleVersionInfo("1.03.502", 62);

	/// <summary>
	/// Referenced by the current initializer; its parts 1, 03 and 503 joined without dots give
	/// 103503, the value returned by CurrentAndroidBundleVersionCode.
	/// </summary>
	public static readonly TrackedBundleVersionInfo Version_1_03_503 = new TrackedBundleVersionInfo("1.03.503", 63);

	public static readonly TrackedBundleVersionInfo Version_1_09_001 = new TrackedBundleVersionInfo("1.09.001", 64);

	/// <summary>
	/// Last field and last history entry, ordinal 65; adding a version means a new field with
	/// ordinal 66 and a matching Add at the end of the constructor to keep index and ordinal equal.
	/// </summary>
	public static readonly TrackedBundleVersionInfo Version_1_03_504 = new TrackedBundleVersionInfo("1.03.504", 65);

	/// <summary>
	/// Must stay after every version field: static initializers run in textual order, and this runs
	/// the constructor, whose Add calls and current initializer read those fields; placed earlier,
	/// they would read null.
	/// </summary>
	public static readonly TrackedBundleVersion Instance = new TrackedBundleVersion();

	/// <summary>
	/// Reads Instance.current on each call, so it reflects any reassignment of that field.
	/// </summary>
	public static TrackedBundleVersionInfo Current
	{
		get
		{
			return TrackedBundleVersion.Instance.current;
		}
	}

	/// <summary>
	/// Hard-coded literal, not computed from current; changing current leaves this at 103503 unless
	/// it is edited too.
	/// </summary>
	public static int CurrentAndroidBundleVersionCode
	{
		get
		{
			return 103503;
		}
	}

	/// <summary>
	/// Each new instance gets its own list, but the elements are the shared static records, so two
	/// instances hold the same objects; the 66 Add calls must stay in step with the field list
	/// above.
	/// </summary>
	public TrackedBundleVersion()
	{
		this.history.Add(TrackedBundleVersion.Version_0_00_001);
		this.history.Add(TrackedBundleVersion.Version_0_00_002);
		this.history.Add(TrackedBundleVersion.Version_1_00);
		this.history.Add(TrackedBundleVersion.Version_0_0_001);
		this.history.Add(TrackedBundleVersion.Version_1_0_0);
		this.history.Add(TrackedBundleVersion.Version_1_0_1);
		this.history.Add(TrackedBundleVersion.Version_1_0_2);
		this.history.Add(TrackedBundleVersion.Version_1_0_3);
		this.history.Add(TrackedBundleVersion.Version_0_0_002);
		this.history.Add(TrackedBundleVersion.Version_1_0_4);
		this.history.Add(TrackedBundleVersion.Version_1_01_000);
		this.history.Add(TrackedBundleVersion.Version_1_01_001);
		this.history.Add(TrackedBundleVersion.Version_1_01_002);
		this.history.Add(TrackedBundleVersion.Version_1_01_003);
		// 1.0.5 lands at index 14 between 1.01.003 and 1.01.004, matching its ordinal.
		this.history.Add(TrackedBundleVersion.Version_1_0_5);
		this.history.Add(TrackedBundleVersion.Version_1_01_004);
		this.history.Add(TrackedBundleVersion.Version_1_01_005);
		this.history.Add(TrackedBundleVersion.Version_1_01_006);
		this.history.Add(TrackedBundleVersion.Version_1_01_007);
		this.history.Add(TrackedBundleVersion.Version_1_0_8);
		this.history.Add(TrackedBundleVersion.Version_1_01_009);
		this.history.Add(TrackedBundleVersion.Version_1_02_001);
		this.history.Add(TrackedBundleVersion.Version_1_00_001);
		this.history.Add(TrackedBundleVersion.Version_1_00_002);
		this.history.Add(TrackedBundleVersion.Version_1_00_003);
		this.history.Add(TrackedBundleVersion.Version_1_00_004);
		this.history.Add(TrackedBundleVersion.Version_1_00_005);
		this.history.Add(TrackedBundleVersion.Version_1_02_002);
		this.history.Add(TrackedBundleVersion.Version_1_02_003);
		this.history.Add(TrackedBundleVersion.Version_1_02_005);
		this.history.Add(TrackedBundleVersion.Version_1_0_9);
		this.history.Add(TrackedBundleVersion.Version_1_02_009);
		this.history.Add(TrackedBundleVersion.Version_1_00_007);
		this.history.Add(TrackedBundleVersion.Version_1_02_000);
		this.history.Add(TrackedBundleVersion.Version_1_02_010);
		this.history.Add(TrackedBundleVersion.Version_1_02_011);
		this.history.Add(TrackedBundleVersion.Version_1_02_012);
		this.history.Add(TrackedBundleVersion.Version_1_02_013);
		this.history.Add(TrackedBundleVersion.Version_1_02_014);
		this.history.Add(TrackedBundleVersion.Version_1_02_015);
		this.history.Add(TrackedBundleVersion.Version_1_02_016);
		this.history.Add(TrackedBundleVersion.Version_1_02_017);
		this.history.Add(TrackedBundleVersion.Version_1_02_018);
		this.history.Add(TrackedBundleVersion.Version_1_02_019);
		this.history.Add(TrackedBundleVersion.Version_1_02_020);
		this.history.Add(TrackedBundleVersion.Version_1_02_021);
		this.history.Add(TrackedBundleVersion.Version_1_02_022);
		this.history.Add(TrackedBundleVersion.Version_1_02_023);
		this.history.Add(TrackedBundleVersion.Version_1_08_000);
		this.history.Add(TrackedBundleVersion.Version_1_00_000);
		this.history.Add(TrackedBundleVersion.Version_1_01_008);
		this.history.Add(TrackedBundleVersion.Version_1_02_004);
		this.history.Add(TrackedBundleVersion.Version_1_02_006);
		this.history.Add(TrackedBundleVersion.Version_1_02_007);
		this.history.Add(TrackedBundleVersion.Version_1_1_1);
		this.history.Add(TrackedBundleVersion.Version_1_02_024);
		this.history.Add(TrackedBundleVersion.Version_1_03_000);
		this.history.Add(TrackedBundleVersion.Version_1_03_001);
		this.history.Add(TrackedBundleVersion.Version_1_09_000);
		this.history.Add(TrackedBundleVersion.Version_1_03_002);
		this.history.Add(TrackedBundleVersion.Version_1_03_500);
		this.history.Add(TrackedBundleVersion.Version_1_03_501);
		this.history.Add(TrackedBundleVersion.Version_1_03_502);
		// Index 63, the record current points at; two more entries follow.
		this.history.Add(TrackedBundleVersion.Version_1_03_503);
		this.history.Add(TrackedBundleVersion.Version_1_09_001);
		this.history.Add(TrackedBundleVersion.Version_1_03_504);
	}
}
