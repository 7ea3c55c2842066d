/*
 * Holds a fixed catalogue of animation entries as public static readonly fields, each created once
 * by the class's static field initializers through a five-argument CCAnimationData constructor
 * call. Every entry passes a short name first, string.Empty second, WrapMode.Once third, 0f
 * fourth, and a string shaped like prefix@name fifth, where the prefix is a character label such
 * as designer, client01, player01, player02, BM001, GM003 or BM. Callers read the fields directly
 * by name. Nothing in the class selects, looks up, groups or changes entries. The first argument
 * repeats across characters, so it alone never identifies an entry; the field name is the only
 * unique handle.
 */
using UnityEngine;

/// <summary>
/// The class has no instance members and no declared constructor. The compiler's default public
/// constructor still exists, but an instance exposes nothing, so every use goes through the type
/// name, for example AnimationConfig.TALK01_DESIGNER.
/// </summary>
public class AnimationConfig
{
	/// <summary>
	/// Static field initializers run once, in declaration order, when the type is first
	/// initialized. If any CCAnimationData constructor call throws, the whole type fails to
	/// initialize, and every field, not just the faulty one, becomes unreachable behind a
	/// TypeInitializationException. readonly only stops the field being reassigned after that
	/// point; it says nothing about whether the CCAnimationData it holds can itself be changed. In
	/// most entries the fifth string is the prefix, an @, then the first argument: here "response"
	/// becomes "designer@response".
	/// </summary>
	public static readonly CCAnimationData RESPONSE_DESIGNER = new CCAnimationData("response", string.Empty, WrapMode.Once, 0f, "designer@response");

	/// <summary>
	/// Numbered variants are separate fields, and the number appears in both the first and the
	/// fifth string. So standby01 and standby02 differ in both, and renaming one number means
	/// editing both strings on that line.
	/// </summary>
	public static readonly CCAnimationData STANDBY01_DESIGNER = new CCAnimationData("standby01", string.Empty, WrapMode.Once, 0f, "designer@standby01");

	public static readonly CCAnimationData STANDBY02_DESIGNER = new CCAnimationData("standby02", string.Empty, WrapMode.Once, 0f, "designer@standby02");

	/// <summary>
	/// The talk pair follows the same rule: talk01 goes with designer@talk01 and talk02 with
	/// designer@talk02. Only the designer prefix is used for these names in this class.
	/// </summary>
	public static readonly CCAnimationData TALK01_DESIGNER = new CCAnimationData("talk01", string.Empty, WrapMode.Once, 0f, "designer@talk01");

	public static readonly CCAnimationData TALK02_DESIGNER = new CCAnimationData("talk02", string.Empty, WrapMode.Once, 0f, "designer@talk02");

	/// <summary>
	/// The three pose entries continue the designer set. No initializer reads another field, so
	/// moving declarations around changes only the order in which the constructors run, not any
	/// field's value.
	/// </summary>
	public static readonly CCAnimationData POSE01_DESIGNER = new CCAnimationData("pose01", string.Empty, WrapMode.Once, 0f, "designer@pose01");

	public static readonly CCAnimationData POSE02_DESIGNER = new CCAnimationData("pose02", string.Empty, WrapMode.Once, 0f, "designer@pose02");

	public static readonly CCAnimationData POSE03_DESIGNER = new CCAnimationData("pose03", string.Empty, WrapMode.Once, 0f, "designer@pose03");

	/// <summary>
	/// Two different client prefixes appear. The man_standby and man_talk entries use client, while
	/// the look and standby entries just below use client01. Prefix and name have to be kept
	/// together on each line, e.g. MAN_TALK_CLIENT pairs man_talk with client@man_talk.
	/// </summary>
	public static readonly CCAnimationData MAN_STANDBY_CLIENT = new CCAnimationData("man_standby", string.Empty, WrapMode.Once, 0f, "client@man_standby");

	public static readonly CCAnimationData MAN_TALK_CLIENT = new CCAnimationData("man_talk", string.Empty, WrapMode.Once, 0f, "client@man_talk");

	/// <summary>
	/// The client01 entries reuse plain names such as "standby". So the first argument "standby"
	/// here is distinct from "standby01" in the designer block; only the fifth string tells which
	/// character's asset is meant.
	/// </summary>
	public static readonly CCAnimationData LOOK_CLIENT01 = new CCAnimationData("look", string.Empty, WrapMode.Once, 0f, "client01@look");

	public static readonly CCAnimationData STANDBY_CLIENT01 = new CCAnimationData("standby", string.Empty, WrapMode.Once, 0f, "client01@standby");

	/// <summary>
	/// From here most entries come in player01/player02 pairs with identical first arguments. Only
	/// the prefix of the fifth string differs, for example common_standby with
	/// player01@common_standby and with player02@common_standby.
	/// </summary>
	public static readonly CCAnimationData COMMON_STANDBY_PLAYER01 = new CCAnimationData("common_standby", string.Empty, WrapMode.Once, 0f, "player01@common_standby");

	public static readonly CCAnimationData COMMON_STANDBY_PLAYER02 = new CCAnimationData("common_standby", string.Empty, WrapMode.Once, 0f, "player02@common_standby");

	/// <summary>
	/// The dance_standby pair mirrors the common_standby pair. Both fields pass the same first
	/// argument, so any code that keys on that argument alone would see the two as one name.
	/// </summary>
	public static readonly CCAnimationData DANCE_STANDBY_PLAYER01 = new CCAnimationData("dance_standby", string.Empty, WrapMode.Once, 0f, "player01@dance_standby");

	public static readonly CCAnimationData DANCE_STANDBY_PLAYER02 = new CCAnimationData("dance_standby", string.Empty, WrapMode.Once, 0f, "player02@dance_standby");

	/// <summary>
	/// Turn entries are numbered 01 and 02, and each number is declared once per player. Four
	/// fields cover the two turns for the two players.
	/// </summary>
	public static readonly CCAnimationData DANCE_TURN01_PLAYER01 = new CCAnimationData("dance_turn01", string.Empty, WrapMode.Once, 0f, "player01@dance_turn01");

	public static readonly CCAnimationData DANCE_TURN01_PLAYER02 = new CCAnimationData("dance_turn01", string.Empty, WrapMode.Once, 0f, "player02@dance_turn01");

	public static readonly CCAnimationData DANCE_TURN02_PLAYER01 = new CCAnimationData("dance_turn02", string.Empty, WrapMode.Once, 0f, "player01@dance_turn02");

	public static readonly CCAnimationData DANCE_TURN02_PLAYER02 = new CCAnimationData("dance_turn02", string.Empty, WrapMode.Once, 0f, "player02@dance_turn02");

	/// <summary>
	/// The s series runs 01 through 12 for player01, then the same twelve names for player02 in the
	/// next block. Numbers are zero-padded to two digits in both strings, so dance_s_10 sorts after
	/// dance_s_09 as text.
	/// </summary>
	public static readonly CCAnimationData DANCE_S_01_PLAYER01 = new CCAnimationData("dance_s_01", string.Empty, WrapMode.Once, 0f, "player01@dance_s_01");

	public static readonly CCAnimationData DANCE_S_02_PLAYER01 = new CCAnimationData("dance_s_02", string.Empty, WrapMode.Once, 0f, "player01@dance_s_02");

	public static readonly CCAnimationData DANCE_S_03_PLAYER01 = new CCAnimationData("dance_s_03", string.Empty, WrapMode.Once, 0f, "player01@dance_s_03");

	public static readonly CCAnimationData DANCE_S_04_PLAYER01 = new CCAnimationData("dance_s_04", string.Empty, WrapMode.Once, 0f, "player01@dance_s_04");

	public static readonly CCAnimationData DANCE_S_05_PLAYER01 = new CCAnimationData("dance_s_05", string.Empty, WrapMode.Once, 0f, "player01@dance_s_05");

	public static readonly CCAnimationData DANCE_S_06_PLAYER01 = new CCAnimationData("dance_s_06", string.Empty, WrapMode.Once, 0f, "player01@dance_s_06");

	public static readonly CCAnimationData DANCE_S_07_PLAYER01 = new CCAnimationData("dance_s_07", string.Empty, WrapMode.Once, 0f, "player01@dance_s_07");

	public static readonly CCAnimationData DANCE_S_08_PLAYER01 = new CCAnimationData("dance_s_08", string.Empty, WrapMode.Once, 0f, "player01@dance_s_08");

	public static readonly CCAnimationData DANCE_S_09_PLAYER01 = new CCAnimationData("dance_s_09", string.Empty, WrapMode.Once, 0f, "player01@dance_s_09");

	public static readonly CCAnimationData DANCE_S_10_PLAYER01 = new CCAnimationData("dance_s_10", string.Empty, WrapMode.Once, 0f, "player01@dance_s_10");

	public static readonly CCAnimationData DANCE_S_11_PLAYER01 = new CCAnimationData("dance_s_11", string.Empty, WrapMode.Once, 0f, "player01@dance_s_11");

	public static readonly CCAnimationData DANCE_S_12_PLAYER01 = new CCAnimationData("dance_s_12", string.Empty, WrapMode.Once, 0f, "player01@dance_s_12");

	/// <summary>
	/// This block mirrors the player01 s block above, name for name and in the same order. Each
	/// step therefore has one field per player, and the two fields differ only in the
	/// player01/player02 prefix of the fifth string.
	/// </summary>
	public static readonly CCAnimationData DANCE_S_01_PLAYER02 = new CCAnimationData("dance_s_01", string.Empty, WrapMode.Once, 0f, "player02@dance_s_01");

	public static readonly CCAnimationData DANCE_S_02_PLAYER02 = new CCAnimationData("dance_s_02", string.Empty, WrapMode.Once, 0f, "player02@dance_s_02");

	public static readonly CCAnimationData DANCE_S_03_PLAYER02 = new CCAnimationData("dance_s_03", string.Empty, WrapMode.Once, 0f, "player02@dance_s_03");

	public static readonly CCAnimationData DANCE_S_04_PLAYER02 = new CCAnimationData("dance_s_04", string.Empty, WrapMode.Once, 0f, "player02@dance_s_04");

	public static readonly CCAnimationData DANCE_S_05_PLAYER02 = new CCAnimationData("dance_s_05", string.Empty, WrapMode.Once, 0f, "player02@dance_s_05");

	public static readonly CCAnimationData DANCE_S_06_PLAYER02 = new CCAnimationData("dance_s_06", string.Empty, WrapMode.Once, 0f, "player02@dance_s_06");

	public static readonly CCAnimationData DANCE_S_07_PLAYER02 = new CCAnimationData("dance_s_07", string.Empty, WrapMode.Once, 0f, "player02@dance_s_07");

	public static readonly CCAnimationData DANCE_S_08_PLAYER02 = new CCAnimationData("dance_s_08", string.Empty, WrapMode.Once, 0f, "player02@dance_s_08");

	public static readonly CCAnimationData DANCE_S_09_PLAYER02 = new CCAnimationData("dance_s_09", string.Empty, WrapMode.Once, 0f, "player02@dance_s_09");

	public static readonly CCAnimationData DANCE_S_10_PLAYER02 = new CCAnimationData("dance_s_10", string.Empty, WrapMode.Once, 0f, "player02@dance_s_10");

	public static readonly CCAnimationData DANCE_S_11_PLAYER02 = new CCAnimationData("dance_s_11", string.Empty, WrapMode.Once, 0f, "player02@dance_s_11");

	public static readonly CCAnimationData DANCE_S_12_PLAYER02 = new CCAnimationData("dance_s_12", string.Empty, WrapMode.Once, 0f, "player02@dance_s_12");

	/// <summary>
	/// The s series closing entries are paired per player and use the name dance_s_end, not a
	/// thirteenth number. Code that walks the numbered steps by building names would need to treat
	/// this entry separately.
	/// </summary>
	public static readonly CCAnimationData DANCE_S_END_PLAYER01 = new CCAnimationData("dance_s_end", string.Empty, WrapMode.Once, 0f, "player01@dance_s_end");

	public static readonly CCAnimationData DANCE_S_END_PLAYER02 = new CCAnimationData("dance_s_end", string.Empty, WrapMode.Once, 0f, "player02@dance_s_end");

	/// <summary>
	/// The c series repeats the s series layout with the letter c: twelve zero-padded steps for
	/// player01 here, then twelve for player02, then end, standby and s standby entries.
	/// </summary>
	public static readonly CCAnimationData DANCE_C_01_PLAYER01 = new CCAnimationData("dance_c_01", string.Empty, WrapMode.Once, 0f, "player01@dance_c_01");

	public static readonly CCAnimationData DANCE_C_02_PLAYER01 = new CCAnimationData("dance_c_02", string.Empty, WrapMode.Once, 0f, "player01@dance_c_02");

	public static readonly CCAnimationData DANCE_C_03_PLAYER01 = new CCAnimationData("dance_c_03", string.Empty, WrapMode.Once, 0f, "player01@dance_c_03");

	public static readonly CCAnimationData DANCE_C_04_PLAYER01 = new CCAnimationData("dance_c_04", string.Empty, WrapMode.Once, 0f, "player01@dance_c_04");

	public static readonly CCAnimationData DANCE_C_05_PLAYER01 = new CCAnimationData("dance_c_05", string.Empty, WrapMode.Once, 0f, "player01@dance_c_05");

	public static readonly CCAnimationData DANCE_C_06_PLAYER01 = new CCAnimationData("dance_c_06", string.Empty, WrapMode.Once, 0f, "player01@dance_c_06");

	public static readonly CCAnimationData DANCE_C_07_PLAYER01 = new CCAnimationData("dance_c_07", string.Empty, WrapMode.Once, 0f, "player01@dance_c_07");

	public static readonly CCAnimationData DANCE_C_08_PLAYER01 = new CCAnimationData("dance_c_08", string.Empty, WrapMode.Once, 0f, "player01@dance_c_08");

	public static readonly CCAnimationData DANCE_C_09_PLAYER01 = new CCAnimationData("dance_c_09", string.Empty, WrapMode.Once, 0f, "player01@dance_c_09");

	public static readonly CCAnimationData DANCE_C_10_PLAYER01 = new CCAnimationData("dance_c_10", string.Empty, WrapMode.Once, 0f, "player01@dance_c_10");

	public static readonly CCAnimationData DANCE_C_11_PLAYER01 = new CCAnimationData("dance_c_11", string.Empty, WrapMode.Once, 0f, "player01@dance_c_11");

	public static readonly CCAnimationData DANCE_C_12_PLAYER01 = new CCAnimationData("dance_c_12", string.Empty, WrapMode.Once, 0f, "player01@dance_c_12");

	/// <summary>
	/// This block mirrors the player01 c block above, in the same order from dance_c_01 to
	/// dance_c_12, with player02 as the prefix.
	/// </summary>
	public static readonly CCAnimationData DANCE_C_01_PLAYER02 = new CCAnimationData("dance_c_01", string.Empty, WrapMode.Once, 0f, "player02@dance_c_01");

	public static readonly CCAnimationData DANCE_C_02_PLAYER02 = new CCAnimationData("dance_c_02", string.Empty, WrapMode.Once, 0f, "player02@dance_c_02");

	public static readonly CCAnimationData DANCE_C_03_PLAYER02 = new CCAnimationData("dance_c_03", string.Empty, WrapMode.Once, 0f, "player02@dance_c_03");

	public static readonly CCAnimationData DANCE_C_04_PLAYER02 = new CCAnimationData("dance_c_04", string.Empty, WrapMode.Once, 0f, "player02@dance_c_04");

	public static readonly CCAnimationData DANCE_C_05_PLAYER02 = new CCAnimationData("dance_c_05", string.Empty, WrapMode.Once, 0f, "player02@dance_c_05");

	public static readonly CCAnimationData DANCE_C_06_PLAYER02 = new CCAnimationData("dance_c_06", string.Empty, WrapMode.Once, 0f, "player02@dance_c_06");

	public static readonly CCAnimationData DANCE_C_07_PLAYER02 = new CCAnimationData("dance_c_07", string.Empty, WrapMode.Once, 0f, "player02@dance_c_07");

	public static readonly CCAnimationData DANCE_C_08_PLAYER02 = new CCAnimationData("dance_c_08", string.Empty, WrapMode.Once, 0f, "player02@dance_c_08");

	public static readonly CCAnimationData DANCE_C_09_PLAYER02 = new CCAnimationData("dance_c_09", string.Empty, WrapMode.Once, 0f, "player02@dance_c_09");

	public static readonly CCAnimationData DANCE_C_10_PLAYER02 = new CCAnimationData("dance_c_10", string.Empty, WrapMode.Once, 0f, "player02@dance_c_10");

	public static readonly CCAnimationData DANCE_C_11_PLAYER02 = new CCAnimationData("dance_c_11", string.Empty, WrapMode.Once, 0f, "player02@dance_c_11");

	public static readonly CCAnimationData DANCE_C_12_PLAYER02 = new CCAnimationData("dance_c_12", string.Empty, WrapMode.Once, 0f, "player02@dance_c_12");

	/// <summary>
	/// The c series end pair uses dance_c_end, matching the dance_s_end naming used for the s
	/// series.
	/// </summary>
	public static readonly CCAnimationData DANCE_C_END_PLAYER01 = new CCAnimationData("dance_c_end", string.Empty, WrapMode.Once, 0f, "player01@dance_c_end");

	public static readonly CCAnimationData DANCE_C_END_PLAYER02 = new CCAnimationData("dance_c_end", string.Empty, WrapMode.Once, 0f, "player02@dance_c_end");

	/// <summary>
	/// The c standby pair is declared before the s standby pair, even though the s series comes
	/// first in the file. Declaration order has no effect on values here, because every field is
	/// built from literals alone.
	/// </summary>
	public static readonly CCAnimationData DANCE_C_STANDBY_PLAYER01 = new CCAnimationData("dance_c_standby", string.Empty, WrapMode.Once, 0f, "player01@dance_c_standby");

	public static readonly CCAnimationData DANCE_C_STANDBY_PLAYER02 = new CCAnimationData("dance_c_standby", string.Empty, WrapMode.Once, 0f, "player02@dance_c_standby");

	/// <summary>
	/// The s standby entries complete the per-series standby names. There is a dance_standby, a
	/// dance_c_standby and a dance_s_standby, each a distinct first argument declared for both
	/// players.
	/// </summary>
	public static readonly CCAnimationData DANCE_S_STANDBY_PLAYER01 = new CCAnimationData("dance_s_standby", string.Empty, WrapMode.Once, 0f, "player01@dance_s_standby");

	public static readonly CCAnimationData DANCE_S_STANDBY_PLAYER02 = new CCAnimationData("dance_s_standby", string.Empty, WrapMode.Once, 0f, "player02@dance_s_standby");

	/// <summary>
	/// The du entries are not declared in strict pairs. player02 gets du_top, du_bottom and
	/// du_shoes here, while player01's du_shoes is declared much further down, after du_bouquet.
	/// </summary>
	public static readonly CCAnimationData DU_TOP_PLAYER02 = new CCAnimationData("du_top", string.Empty, WrapMode.Once, 0f, "player02@du_top");

	public static readonly CCAnimationData DU_BOTTOM_PLAYER02 = new CCAnimationData("du_bottom", string.Empty, WrapMode.Once, 0f, "player02@du_bottom");

	public static readonly CCAnimationData DU_SHOES_PLAYER02 = new CCAnimationData("du_shoes", string.Empty, WrapMode.Once, 0f, "player02@du_shoes");

	/// <summary>
	/// player01 has du_top, du_bottom and also du_head. No player02 field uses du_head in this
	/// class.
	/// </summary>
	public static readonly CCAnimationData DU_TOP_PLAYER01 = new CCAnimationData("du_top", string.Empty, WrapMode.Once, 0f, "player01@du_top");

	public static readonly CCAnimationData DU_BOTTOM_PLAYER01 = new CCAnimationData("du_bottom", string.Empty, WrapMode.Once, 0f, "player01@du_bottom");

	public static readonly CCAnimationData DU_HEAD_PLAYER01 = new CCAnimationData("du_head", string.Empty, WrapMode.Once, 0f, "player01@du_head");

	/// <summary>
	/// These are the six directional entries for player01: left and right, each with turn, walk and
	/// back. The identical six for player02 follow at the next block.
	/// </summary>
	public static readonly CCAnimationData DU_LEFT_TURN_PLAYER01 = new CCAnimationData("du_left_turn", string.Empty, WrapMode.Once, 0f, "player01@du_left_turn");

	public static readonly CCAnimationData DU_LEFT_WALK_PLAYER01 = new CCAnimationData("du_left_walk", string.Empty, WrapMode.Once, 0f, "player01@du_left_walk");

	public static readonly CCAnimationData DU_LEFT_BACK_PLAYER01 = new CCAnimationData("du_left_back", string.Empty, WrapMode.Once, 0f, "player01@du_left_back");

	public static readonly CCAnimationData DU_RIGHT_TURN_PLAYER01 = new CCAnimationData("du_right_turn", string.Empty, WrapMode.Once, 0f, "player01@du_right_turn");

	public static readonly CCAnimationData DU_RIGHT_WALK_PLAYER01 = new CCAnimationData("du_right_walk", string.Empty, WrapMode.Once, 0f, "player01@du_right_walk");

	public static readonly CCAnimationData DU_RIGHT_BACK_PLAYER01 = new CCAnimationData("du_right_back", string.Empty, WrapMode.Once, 0f, "player01@du_right_back");

	/// <summary>
	/// player02 has the same six directional names, in the same left-then-right, turn-walk-back
	/// order as the player01 block above.
	/// </summary>
	public static readonly CCAnimationData DU_LEFT_TURN_PLAYER02 = new CCAnimationData("du_left_turn", string.Empty, WrapMode.Once, 0f, "player02@du_left_turn");

	public static readonly CCAnimationData DU_LEFT_WALK_PLAYER02 = new CCAnimationData("du_left_walk", string.Empty, WrapMode.Once, 0f, "player02@du_left_walk");

	public static readonly CCAnimationData DU_LEFT_BACK_PLAYER02 = new CCAnimationData("du_left_back", string.Empty, WrapMode.Once, 0f, "player02@du_left_back");

	public static readonly CCAnimationData DU_RIGHT_TURN_PLAYER02 = new CCAnimationData("du_right_turn", string.Empty, WrapMode.Once, 0f, "player02@du_right_turn");

	public static readonly CCAnimationData DU_RIGHT_WALK_PLAYER02 = new CCAnimationData("du_right_walk", string.Empty, WrapMode.Once, 0f, "player02@du_right_walk");

	public static readonly CCAnimationData DU_RIGHT_BACK_PLAYER02 = new CCAnimationData("du_right_back", string.Empty, WrapMode.Once, 0f, "player02@du_right_back");

	/// <summary>
	/// du_response is declared for both players. Its first argument, du_response, is distinct from
	/// the designer's plain "response".
	/// </summary>
	public static readonly CCAnimationData DU_RESPONSE_PLAYER01 = new CCAnimationData("du_response", string.Empty, WrapMode.Once, 0f, "player01@du_response");

	public static readonly CCAnimationData DU_RESPONSE_PLAYER02 = new CCAnimationData("du_response", string.Empty, WrapMode.Once, 0f, "player02@du_response");

	/// <summary>
	/// du_bouquet appears only with the player01 prefix. The player01 du_shoes entry sits next to
	/// it instead of beside player02's du_shoes above.
	/// </summary>
	public static readonly CCAnimationData DU_BOUQUET_PLAYER01 = new CCAnimationData("du_bouquet", string.Empty, WrapMode.Once, 0f, "player01@du_bouquet");

	public static readonly CCAnimationData DU_SHOES_PLAYER01 = new CCAnimationData("du_shoes", string.Empty, WrapMode.Once, 0f, "player01@du_shoes");

	/// <summary>
	/// du_like is paired, with player02 declared before player01, the reverse of most pairs in the
	/// class. Only the order differs; the values follow the usual pattern.
	/// </summary>
	public static readonly CCAnimationData DU_LIKE_PLAYER02 = new CCAnimationData("du_like", string.Empty, WrapMode.Once, 0f, "player02@du_like");

	public static readonly CCAnimationData DU_LIKE_PLAYER01 = new CCAnimationData("du_like", string.Empty, WrapMode.Once, 0f, "player01@du_like");

	/// <summary>
	/// du_standby, du_join01 and du_join02 are declared only for player01. A player02 caller has no
	/// field for these names here.
	/// </summary>
	public static readonly CCAnimationData DU_STANDBY_PLAYER01 = new CCAnimationData("du_standby", string.Empty, WrapMode.Once, 0f, "player01@du_standby");

	public static readonly CCAnimationData DU_JOIN01_PLAYER01 = new CCAnimationData("du_join01", string.Empty, WrapMode.Once, 0f, "player01@du_join01");

	public static readonly CCAnimationData DU_JOIN02_PLAYER01 = new CCAnimationData("du_join02", string.Empty, WrapMode.Once, 0f, "player01@du_join02");

	/// <summary>
	/// The three spa entries are lying, lie_up and up_lie. They are declared for player01 first and
	/// then repeated for player02, with the same first arguments.
	/// </summary>
	public static readonly CCAnimationData SPA_LYING_PLAYER01 = new CCAnimationData("spa_lying", string.Empty, WrapMode.Once, 0f, "player01@spa_lying");

	public static readonly CCAnimationData SPA_LIE_UP_PLAYER01 = new CCAnimationData("spa_lie_up", string.Empty, WrapMode.Once, 0f, "player01@spa_lie_up");

	public static readonly CCAnimationData SPA_UP_LIE_PLAYER01 = new CCAnimationData("spa_up_lie", string.Empty, WrapMode.Once, 0f, "player01@spa_up_lie");

	/// <summary>
	/// This block mirrors the three player01 spa entries above. Only the prefix of the fifth string
	/// changes.
	/// </summary>
	public static readonly CCAnimationData SPA_LYING_PLAYER02 = new CCAnimationData("spa_lying", string.Empty, WrapMode.Once, 0f, "player02@spa_lying");

	public static readonly CCAnimationData SPA_LIE_UP_PLAYER02 = new CCAnimationData("spa_lie_up", string.Empty, WrapMode.Once, 0f, "player02@spa_lie_up");

	public static readonly CCAnimationData SPA_UP_LIE_PLAYER02 = new CCAnimationData("spa_up_lie", string.Empty, WrapMode.Once, 0f, "player02@spa_up_lie");

	/// <summary>
	/// The player02 face entries start here, covering greetings, looks, refusals, nods and similar
	/// names. Each one follows the prefix@first-argument pattern unless noted on a later line.
	/// </summary>
	public static readonly CCAnimationData FACE_HI_PLAYER02 = new CCAnimationData("face_hi", string.Empty, WrapMode.Once, 0f, "player02@face_hi");

	public static readonly CCAnimationData FACE_LOOK_PLAYER02 = new CCAnimationData("face_look", string.Empty, WrapMode.Once, 0f, "player02@face_look");

	public static readonly CCAnimationData FACE_NO_PLAYER02 = new CCAnimationData("face_no", string.Empty, WrapMode.Once, 0f, "player02@face_no");

	public static readonly CCAnimationData FACE_NOD_PLAYER02 = new CCAnimationData("face_nod", string.Empty, WrapMode.Once, 0f, "player02@face_nod");

	/// <summary>
	/// CLOSE_EYE_PLAYER02 and OPEN_EYE_PLAYER02 pass the same fifth string, player02@face_openeye,
	/// and differ only in their first arguments close_eye and open_eye. That fifth string is not
	/// built from either first argument, and changing it on one line leaves the other pointing at
	/// the old value.
	/// </summary>
	public static readonly CCAnimationData CLOSE_EYE_PLAYER02 = new CCAnimationData("close_eye", string.Empty, WrapMode.Once, 0f, "player02@face_openeye");

	public static readonly CCAnimationData OPEN_EYE_PLAYER02 = new CCAnimationData("open_eye", string.Empty, WrapMode.Once, 0f, "player02@face_openeye");

	/// <summary>
	/// Back to the usual pattern: face_pain with player02@face_pain, and the same for perfume, see,
	/// sing, standby and stop below.
	/// </summary>
	public static readonly CCAnimationData FACE_PAIN_PLAYER02 = new CCAnimationData("face_pain", string.Empty, WrapMode.Once, 0f, "player02@face_pain");

	public static readonly CCAnimationData FACE_PERFUME_PLAYER02 = new CCAnimationData("face_perfume", string.Empty, WrapMode.Once, 0f, "player02@face_perfume");

	public static readonly CCAnimationData FACE_SEE_PLAYER02 = new CCAnimationData("face_see", string.Empty, WrapMode.Once, 0f, "player02@face_see");

	public static readonly CCAnimationData FACE_SING_PLAYER02 = new CCAnimationData("face_sing", string.Empty, WrapMode.Once, 0f, "player02@face_sing");

	public static readonly CCAnimationData FACE_STANDBY_PLAYER02 = new CCAnimationData("face_standby", string.Empty, WrapMode.Once, 0f, "player02@face_standby");

	public static readonly CCAnimationData FACE_STOP_PLAYER02 = new CCAnimationData("face_stop", string.Empty, WrapMode.Once, 0f, "player02@face_stop");

	/// <summary>
	/// LOWER_HEAD_PLAYER02 and RISE_HEAD_PLAYER02 both pass player02@face_zhengmian as the fifth
	/// string, and differ only in the first arguments lower_head and rise_head. For player01, the
	/// name face_zhengmian appears instead as a first argument of its own, on
	/// FACE_ZHENGMIAN_PLAYER01.
	/// </summary>
	public static readonly CCAnimationData LOWER_HEAD_PLAYER02 = new CCAnimationData("lower_head", string.Empty, WrapMode.Once, 0f, "player02@face_zhengmian");

	public static readonly CCAnimationData RISE_HEAD_PLAYER02 = new CCAnimationData("rise_head", string.Empty, WrapMode.Once, 0f, "player02@face_zhengmian");

	/// <summary>
	/// The three numbered expression entries are declared only for player01. The player02 face
	/// block above has no face_expression names.
	/// </summary>
	public static readonly CCAnimationData FACE_EXPRESSION01_PLAYER01 = new CCAnimationData("face_expression01", string.Empty, WrapMode.Once, 0f, "player01@face_expression01");

	public static readonly CCAnimationData FACE_EXPRESSION02_PLAYER01 = new CCAnimationData("face_expression02", string.Empty, WrapMode.Once, 0f, "player01@face_expression02");

	public static readonly CCAnimationData FACE_EXPRESSION03_PLAYER01 = new CCAnimationData("face_expression03", string.Empty, WrapMode.Once, 0f, "player01@face_expression03");

	/// <summary>
	/// The eyeblack names keep a capital V in both strings, as face_eyeblack_left_V01. The field
	/// name's all-caps form is not what is passed, so any text matched against these strings has to
	/// use this exact mixed case.
	/// </summary>
	public static readonly CCAnimationData FACE_EYEBLACK_LEFT_V01_PLAYER01 = new CCAnimationData("face_eyeblack_left_V01", string.Empty, WrapMode.Once, 0f, "player01@face_eyeblack_left_V01");

	public static readonly CCAnimationData FACE_EYEBLACK_RIGHT_V01_PLAYER01 = new CCAnimationData("face_eyeblack_right_V01", string.Empty, WrapMode.Once, 0f, "player01@face_eyeblack_right_V01");

	/// <summary>
	/// face_happylook appears only with the player01 prefix. The entries after it return to the
	/// names shared with player02.
	/// </summary>
	public static readonly CCAnimationData FACE_HAPPYLOOK_PLAYER01 = new CCAnimationData("face_happylook", string.Empty, WrapMode.Once, 0f, "player01@face_happylook");

	public static readonly CCAnimationData FACE_HI_PLAYER01 = new CCAnimationData("face_hi", string.Empty, WrapMode.Once, 0f, "player01@face_hi");

	public static readonly CCAnimationData FACE_LOOK_PLAYER01 = new CCAnimationData("face_look", string.Empty, WrapMode.Once, 0f, "player01@face_look");

	public static readonly CCAnimationData FACE_NO_PLAYER01 = new CCAnimationData("face_no", string.Empty, WrapMode.Once, 0f, "player01@face_no");

	public static readonly CCAnimationData FACE_NOD_PLAYER01 = new CCAnimationData("face_nod", string.Empty, WrapMode.Once, 0f, "player01@face_nod");

	/// <summary>
	/// CLOSE_EYE_PLAYER01 and OPEN_EYE_PLAYER01 share the fifth string player01@face_open_eye_V03.
	/// It is spelled differently from player02's face_openeye, so the two players' eye entries do
	/// not follow one naming rule and cannot be derived from each other by swapping the prefix.
	/// </summary>
	public static readonly CCAnimationData CLOSE_EYE_PLAYER01 = new CCAnimationData("close_eye", string.Empty, WrapMode.Once, 0f, "player01@face_open_eye_V03");

	public static readonly CCAnimationData OPEN_EYE_PLAYER01 = new CCAnimationData("open_eye", string.Empty, WrapMode.Once, 0f, "player01@face_open_eye_V03");

	/// <summary>
	/// These player01 face entries use the same first arguments as their player02 counterparts,
	/// from face_pain through face_stop. Each fifth string is the player01 prefix joined to that
	/// name.
	/// </summary>
	public static readonly CCAnimationData FACE_PAIN_PLAYER01 = new CCAnimationData("face_pain", string.Empty, WrapMode.Once, 0f, "player01@face_pain");

	public static readonly CCAnimationData FACE_PERFUME_PLAYER01 = new CCAnimationData("face_perfume", string.Empty, WrapMode.Once, 0f, "player01@face_perfume");

	public static readonly CCAnimationData FACE_SEE_PLAYER01 = new CCAnimationData("face_see", string.Empty, WrapMode.Once, 0f, "player01@face_see");

	public static readonly CCAnimationData FACE_SING_PLAYER01 = new CCAnimationData("face_sing", string.Empty, WrapMode.Once, 0f, "player01@face_sing");

	public static readonly CCAnimationData FACE_STANDBY_PLAYER01 = new CCAnimationData("face_standby", string.Empty, WrapMode.Once, 0f, "player01@face_standby");

	public static readonly CCAnimationData FACE_STOP_PLAYER01 = new CCAnimationData("face_stop", string.Empty, WrapMode.Once, 0f, "player01@face_stop");

	/// <summary>
	/// Only player01 has face_zhengmian as a first argument. Here it follows the usual prefix@name
	/// pattern, unlike the two player02 head entries that reuse that name as a fifth string.
	/// </summary>
	public static readonly CCAnimationData FACE_ZHENGMIAN_PLAYER01 = new CCAnimationData("face_zhengmian", string.Empty, WrapMode.Once, 0f, "player01@face_zhengmian");

	/// <summary>
	/// The game_cake entries are all declared in player01/player02 pairs: standby, 01, 02, eatcake,
	/// lose and win. Within each pair, player01 comes first.
	/// </summary>
	public static readonly CCAnimationData GAME_CAKE_STANDBY_PLAYER01 = new CCAnimationData("game_cake_standby", string.Empty, WrapMode.Once, 0f, "player01@game_cake_standby");

	public static readonly CCAnimationData GAME_CAKE_STANDBY_PLAYER02 = new CCAnimationData("game_cake_standby", string.Empty, WrapMode.Once, 0f, "player02@game_cake_standby");

	public static readonly CCAnimationData GAME_CAKE_01_PLAYER01 = new CCAnimationData("game_cake_01", string.Empty, WrapMode.Once, 0f, "player01@game_cake_01");

	public static readonly CCAnimationData GAME_CAKE_01_PLAYER02 = new CCAnimationData("game_cake_01", string.Empty, WrapMode.Once, 0f, "player02@game_cake_01");

	public static readonly CCAnimationData GAME_CAKE_02_PLAYER01 = new CCAnimationData("game_cake_02", string.Empty, WrapMode.Once, 0f, "player01@game_cake_02");

	public static readonly CCAnimationData GAME_CAKE_02_PLAYER02 = new CCAnimationData("game_cake_02", string.Empty, WrapMode.Once, 0f, "player02@game_cake_02");

	/// <summary>
	/// The name game_eatcake has no underscore between eat and cake, unlike the game_cake_ prefix
	/// of its neighbours. Both strings on each line spell it the same way.
	/// </summary>
	public static readonly CCAnimationData GAME_EATCAKE_PLAYER01 = new CCAnimationData("game_eatcake", string.Empty, WrapMode.Once, 0f, "player01@game_eatcake");

	public static readonly CCAnimationData GAME_EATCAKE_PLAYER02 = new CCAnimationData("game_eatcake", string.Empty, WrapMode.Once, 0f, "player02@game_eatcake");

	/// <summary>
	/// The lose and win pairs are separate fields per player. Nothing here ties a lose entry to a
	/// win entry; choosing between them is left to the caller.
	/// </summary>
	public static readonly CCAnimationData GAME_CAKE_LOSE_PLAYER01 = new CCAnimationData("game_cake_lose", string.Empty, WrapMode.Once, 0f, "player01@game_cake_lose");

	public static readonly CCAnimationData GAME_CAKE_LOSE_PLAYER02 = new CCAnimationData("game_cake_lose", string.Empty, WrapMode.Once, 0f, "player02@game_cake_lose");

	public static readonly CCAnimationData GAME_CAKE_WIN_PLAYER01 = new CCAnimationData("game_cake_win", string.Empty, WrapMode.Once, 0f, "player01@game_cake_win");

	public static readonly CCAnimationData GAME_CAKE_WIN_PLAYER02 = new CCAnimationData("game_cake_win", string.Empty, WrapMode.Once, 0f, "player02@game_cake_win");

	/// <summary>
	/// The photopose 002 set is a standby entry plus three numbered poses, 002_001 to 002_003, each
	/// paired for player01 and player02.
	/// </summary>
	public static readonly CCAnimationData PHOTOPOSE_STANDBY_002_PLAYER01 = new CCAnimationData("photopose_standby_002", string.Empty, WrapMode.Once, 0f, "player01@photopose_standby_002");

	public static readonly CCAnimationData PHOTOPOSE_STANDBY_002_PLAYER02 = new CCAnimationData("photopose_standby_002", string.Empty, WrapMode.Once, 0f, "player02@photopose_standby_002");

	public static readonly CCAnimationData PHOTOPOSE_002_001_PLAYER01 = new CCAnimationData("photopose_002_001", string.Empty, WrapMode.Once, 0f, "player01@photopose_002_001");

	public static readonly CCAnimationData PHOTOPOSE_002_001_PLAYER02 = new CCAnimationData("photopose_002_001", string.Empty, WrapMode.Once, 0f, "player02@photopose_002_001");

	public static readonly CCAnimationData PHOTOPOSE_002_002_PLAYER01 = new CCAnimationData("photopose_002_002", string.Empty, WrapMode.Once, 0f, "player01@photopose_002_002");

	public static readonly CCAnimationData PHOTOPOSE_002_002_PLAYER02 = new CCAnimationData("photopose_002_002", string.Empty, WrapMode.Once, 0f, "player02@photopose_002_002");

	public static readonly CCAnimationData PHOTOPOSE_002_003_PLAYER01 = new CCAnimationData("photopose_002_003", string.Empty, WrapMode.Once, 0f, "player01@photopose_002_003");

	public static readonly CCAnimationData PHOTOPOSE_002_003_PLAYER02 = new CCAnimationData("photopose_002_003", string.Empty, WrapMode.Once, 0f, "player02@photopose_002_003");

	/// <summary>
	/// The 006 standby is declared only for BM001, BM002, GM001 and GM002. No player prefix gets
	/// photopose_standby_006, although the numbered 006 poses below do include player01 and
	/// player02.
	/// </summary>
	public static readonly CCAnimationData PHOTOPOSE_STANDBY_006_BM001 = new CCAnimationData("photopose_standby_006", string.Empty, WrapMode.Once, 0f, "BM001@photopose_standby_006");

	public static readonly CCAnimationData PHOTOPOSE_STANDBY_006_BM002 = new CCAnimationData("photopose_standby_006", string.Empty, WrapMode.Once, 0f, "BM002@photopose_standby_006");

	public static readonly CCAnimationData PHOTOPOSE_STANDBY_006_GM001 = new CCAnimationData("photopose_standby_006", string.Empty, WrapMode.Once, 0f, "GM001@photopose_standby_006");

	public static readonly CCAnimationData PHOTOPOSE_STANDBY_006_GM002 = new CCAnimationData("photopose_standby_006", string.Empty, WrapMode.Once, 0f, "GM002@photopose_standby_006");

	/// <summary>
	/// Each numbered 006 pose is declared for six characters, in the same order: BM001, BM002,
	/// GM001, GM002, player01, player02. The first argument is identical across all six.
	/// </summary>
	public static readonly CCAnimationData PHOTOPOSE_006_001_BM001 = new CCAnimationData("photopose_006_001", string.Empty, WrapMode.Once, 0f, "BM001@photopose_006_001");

	public static readonly CCAnimationData PHOTOPOSE_006_001_BM002 = new CCAnimationData("photopose_006_001", string.Empty, WrapMode.Once, 0f, "BM002@photopose_006_001");

	public static readonly CCAnimationData PHOTOPOSE_006_001_GM001 = new CCAnimationData("photopose_006_001", string.Empty, WrapMode.Once, 0f, "GM001@photopose_006_001");

	public static readonly CCAnimationData PHOTOPOSE_006_001_GM002 = new CCAnimationData("photopose_006_001", string.Empty, WrapMode.Once, 0f, "GM002@photopose_006_001");

	public static readonly CCAnimationData PHOTOPOSE_006_001_PLAYER01 = new CCAnimationData("photopose_006_001", string.Empty, WrapMode.Once, 0f, "player01@photopose_006_001");

	public static readonly CCAnimationData PHOTOPOSE_006_001_PLAYER02 = new CCAnimationData("photopose_006_001", string.Empty, WrapMode.Once, 0f, "player02@photopose_006_001");

	/// <summary>
	/// This is the second 006 pose, with the same six-character order as the first. So adding a
	/// character to the 006 set means adding a field to each of these blocks.
	/// </summary>
	public static readonly CCAnimationData PHOTOPOSE_006_002_BM001 = new CCAnimationData("photopose_006_002", string.Empty, WrapMode.Once, 0f, "BM001@photopose_006_002");

	public static readonly CCAnimationData PHOTOPOSE_006_002_BM002 = new CCAnimationData("photopose_006_002", string.Empty, WrapMode.Once, 0f, "BM002@photopose_006_002");

	public static readonly CCAnimationData PHOTOPOSE_006_002_GM001 = new CCAnimationData("photopose_006_002", string.Empty, WrapMode.Once, 0f, "GM001@photopose_006_002");

	public static readonly CCAnimationData PHOTOPOSE_006_002_GM002 = new CCAnimationData("photopose_006_002", string.Empty, WrapMode.Once, 0f, "GM002@photopose_006_002");

	public static readonly CCAnimationData PHOTOPOSE_006_002_PLAYER01 = new CCAnimationData("photopose_006_002", string.Empty, WrapMode.Once, 0f, "player01@photopose_006_002");

	public static readonly CCAnimationData PHOTOPOSE_006_002_PLAYER02 = new CCAnimationData("photopose_006_002", string.Empty, WrapMode.Once, 0f, "player02@photopose_006_002");

	/// <summary>
	/// The 005 set is split by letter group. BM001 to BM004 and player02 share the standby and the
	/// 005_002 pose. GM001 to GM004 and player01 share the standby and the 005_001 pose. Ten fields
	/// in all pass photopose_standby_005 as their first argument.
	/// </summary>
	public static readonly CCAnimationData PHOTOPOSE_STANDBY_005_BM001 = new CCAnimationData("photopose_standby_005", string.Empty, WrapMode.Once, 0f, "BM001@photopose_standby_005");

	public static readonly CCAnimationData PHOTOPOSE_STANDBY_005_BM002 = new CCAnimationData("photopose_standby_005", string.Empty, WrapMode.Once, 0f, "BM002@photopose_standby_005");

	public static readonly CCAnimationData PHOTOPOSE_STANDBY_005_BM003 = new CCAnimationData("photopose_standby_005", string.Empty, WrapMode.Once, 0f, "BM003@photopose_standby_005");

	public static readonly CCAnimationData PHOTOPOSE_STANDBY_005_BM004 = new CCAnimationData("photopose_standby_005", string.Empty, WrapMode.Once, 0f, "BM004@photopose_standby_005");

	public static readonly CCAnimationData PHOTOPOSE_STANDBY_005_PLAYER02 = new CCAnimationData("photopose_standby_005", string.Empty, WrapMode.Once, 0f, "player02@photopose_standby_005");

	/// <summary>
	/// The 005_002 pose is declared only for the BM001 to BM004 and player02 group. No GM or
	/// player01 field uses photopose_005_002.
	/// </summary>
	public static readonly CCAnimationData PHOTOPOSE_005_002_BM001 = new CCAnimationData("photopose_005_002", string.Empty, WrapMode.Once, 0f, "BM001@photopose_005_002");

	public static readonly CCAnimationData PHOTOPOSE_005_002_BM002 = new CCAnimationData("photopose_005_002", string.Empty, WrapMode.Once, 0f, "BM002@photopose_005_002");

	public static readonly CCAnimationData PHOTOPOSE_005_002_BM003 = new CCAnimationData("photopose_005_002", string.Empty, WrapMode.Once, 0f, "BM003@photopose_005_002");

	public static readonly CCAnimationData PHOTOPOSE_005_002_BM004 = new CCAnimationData("photopose_005_002", string.Empty, WrapMode.Once, 0f, "BM004@photopose_005_002");

	public static readonly CCAnimationData PHOTOPOSE_005_002_PLAYER02 = new CCAnimationData("photopose_005_002", string.Empty, WrapMode.Once, 0f, "player02@photopose_005_002");

	/// <summary>
	/// These are the GM half of the 005 standby entries, plus player01. They use the same first
	/// argument as the BM and player02 standby entries above.
	/// </summary>
	public static readonly CCAnimationData PHOTOPOSE_STANDBY_005_GM001 = new CCAnimationData("photopose_standby_005", string.Empty, WrapMode.Once, 0f, "GM001@photopose_standby_005");

	public static readonly CCAnimationData PHOTOPOSE_STANDBY_005_GM002 = new CCAnimationData("photopose_standby_005", string.Empty, WrapMode.Once, 0f, "GM002@photopose_standby_005");

	public static readonly CCAnimationData PHOTOPOSE_STANDBY_005_GM003 = new CCAnimationData("photopose_standby_005", string.Empty, WrapMode.Once, 0f, "GM003@photopose_standby_005");

	public static readonly CCAnimationData PHOTOPOSE_STANDBY_005_GM004 = new CCAnimationData("photopose_standby_005", string.Empty, WrapMode.Once, 0f, "GM004@photopose_standby_005");

	public static readonly CCAnimationData PHOTOPOSE_STANDBY_005_PLAYER01 = new CCAnimationData("photopose_standby_005", string.Empty, WrapMode.Once, 0f, "player01@photopose_standby_005");

	/// <summary>
	/// The 005_001 pose is declared only for GM001 to GM004 and player01. No BM or player02 field
	/// uses photopose_005_001.
	/// </summary>
	public static readonly CCAnimationData PHOTOPOSE_005_001_GM001 = new CCAnimationData("photopose_005_001", string.Empty, WrapMode.Once, 0f, "GM001@photopose_005_001");

	public static readonly CCAnimationData PHOTOPOSE_005_001_GM002 = new CCAnimationData("photopose_005_001", string.Empty, WrapMode.Once, 0f, "GM002@photopose_005_001");

	public static readonly CCAnimationData PHOTOPOSE_005_001_GM003 = new CCAnimationData("photopose_005_001", string.Empty, WrapMode.Once, 0f, "GM003@photopose_005_001");

	public static readonly CCAnimationData PHOTOPOSE_005_001_GM004 = new CCAnimationData("photopose_005_001", string.Empty, WrapMode.Once, 0f, "GM004@photopose_005_001");

	public static readonly CCAnimationData PHOTOPOSE_005_001_PLAYER01 = new CCAnimationData("photopose_005_001", string.Empty, WrapMode.Once, 0f, "player01@photopose_005_001");

	/// <summary>
	/// The two flower entries here use the prefix player001, with three digits, which no other
	/// field in this class uses. The player01 entries elsewhere therefore do not share a prefix
	/// with these.
	/// </summary>
	public static readonly CCAnimationData FLOWER_STANDBY_PLAYER001 = new CCAnimationData("flower_standby", string.Empty, WrapMode.Once, 0f, "player001@flower_standby");

	public static readonly CCAnimationData FLOWER_CLAP_PLAYER001 = new CCAnimationData("flower_clap", string.Empty, WrapMode.Once, 0f, "player001@flower_clap");

	/// <summary>
	/// flower_ready is declared for BM001 to BM004 and for the designer. All five pass the same
	/// first argument and differ only by the prefix of the fifth string.
	/// </summary>
	public static readonly CCAnimationData FLOWER_READY_BM001 = new CCAnimationData("flower_ready", string.Empty, WrapMode.Once, 0f, "BM001@flower_ready");

	public static readonly CCAnimationData FLOWER_READY_BM002 = new CCAnimationData("flower_ready", string.Empty, WrapMode.Once, 0f, "BM002@flower_ready");

	public static readonly CCAnimationData FLOWER_READY_BM003 = new CCAnimationData("flower_ready", string.Empty, WrapMode.Once, 0f, "BM003@flower_ready");

	public static readonly CCAnimationData FLOWER_READY_BM004 = new CCAnimationData("flower_ready", string.Empty, WrapMode.Once, 0f, "BM004@flower_ready");

	public static readonly CCAnimationData FLOWER_READY_DESIGNER = new CCAnimationData("flower_ready", string.Empty, WrapMode.Once, 0f, "designer@flower_ready");

	/// <summary>
	/// flower_pose covers BM001 to BM003 and the designer; no BM004 field uses flower_pose. A
	/// caller that iterates BM001 to BM004 for both ready and pose finds a field for every ready
	/// entry but only three BM pose entries.
	/// </summary>
	public static readonly CCAnimationData FLOWER_POSE_BM001 = new CCAnimationData("flower_pose", string.Empty, WrapMode.Once, 0f, "BM001@flower_pose");

	public static readonly CCAnimationData FLOWER_POSE_BM002 = new CCAnimationData("flower_pose", string.Empty, WrapMode.Once, 0f, "BM002@flower_pose");

	public static readonly CCAnimationData FLOWER_POSE_BM003 = new CCAnimationData("flower_pose", string.Empty, WrapMode.Once, 0f, "BM003@flower_pose");

	public static readonly CCAnimationData FLOWER_POSE_DESIGNER = new CCAnimationData("flower_pose", string.Empty, WrapMode.Once, 0f, "designer@flower_pose");

	/// <summary>
	/// The cheer, out and win entries use a bare BM prefix with no number, e.g. BM@flower_cheer. A
	/// single field stands for the whole group, unlike the numbered BM001 to BM004 fields above.
	/// </summary>
	public static readonly CCAnimationData FLOWER_CHEER_BM = new CCAnimationData("flower_cheer", string.Empty, WrapMode.Once, 0f, "BM@flower_cheer");

	public static readonly CCAnimationData FLOWER_OUT_BM = new CCAnimationData("flower_out", string.Empty, WrapMode.Once, 0f, "BM@flower_out");

	public static readonly CCAnimationData FLOWER_WIN_BM = new CCAnimationData("flower_win", string.Empty, WrapMode.Once, 0f, "BM@flower_win");

	/// <summary>
	/// The designer versions of win, out and cheer repeat the BM group's first arguments, in the
	/// reverse order. Each pairs the same name with the designer prefix in the fifth string.
	/// </summary>
	public static readonly CCAnimationData FLOWER_WIN_DESIGNER = new CCAnimationData("flower_win", string.Empty, WrapMode.Once, 0f, "designer@flower_win");

	public static readonly CCAnimationData FLOWER_OUT_DESIGNER = new CCAnimationData("flower_out", string.Empty, WrapMode.Once, 0f, "designer@flower_out");

	public static readonly CCAnimationData FLOWER_CHEER_DESIGNER = new CCAnimationData("flower_cheer", string.Empty, WrapMode.Once, 0f, "designer@flower_cheer");
}
