/*
 * Holds a static table that maps English UI strings to Korean and Japanese text, and returns the
 * text for the current language. Init fills the shared dictionary once. Text then looks up the
 * English string it is given and picks a translation by DataManager.language. For any other
 * language, or for a string not in the table, Text returns the English string itself. The English
 * key is therefore both the lookup key and the default display text, and callers must pass it
 * exactly, including spaces, line breaks and format placeholders. Init has to run before Text, or
 * every lookup misses and is logged.
 */
using UnityEngine;
using System.Collections.Generic;

public class Locale  {
	/// <summary>
	/// Guards Init so the table is filled at most once. Being static, the flag lasts for the whole
	/// run, so a later call from any scene or object returns at once without touching dict.
	/// </summary>
	private static bool isInited = false;
	/// <summary>
	/// Shared table keyed by the exact English text, compared ordinally and case-sensitively by the
	/// default string comparer. Text reads index 0 for Korean and index 1 for Japanese directly, so
	/// every value needs at least two elements, or a Japanese lookup throws
	/// IndexOutOfRangeException. The field is public and not readonly, so other code can add
	/// entries or replace the whole dictionary after Init.
	/// </summary>
	public static Dictionary<string, string[]> dict = new Dictionary<string, string[]>();
	/// <summary>
	/// Adds every translation to dict in one pass. It never clears the dictionary first and relies
	/// on the isInited guard instead, because adding an existing key a second time throws
	/// ArgumentException.
	/// </summary>
	public static void Init()
	{
		// The flag is set before the first Add, not after the last one. If an Add throws partway
		// through, every later call still returns here, and the table keeps only the entries added
		// before the failure.
		if (isInited) return;
		isInited = true;

		// Each entry uses Add rather than the indexer, so a key repeated anywhere in this method
		// throws at startup instead of silently replacing the earlier text. Search for a key
		// before adding a new line. Keys written with \r\n match only when the caller passes the
		// same line breaks.
		dict.Add("Connect to server failed. Try to connect again.", new string[]{"서버 접속에 에러가 발생했습니다.\r\n잠시 후 다시 접속해보세요.", "サーバーの接続にエラーが発生しました.\r\nしばらくして再度接続してください.", ""});
		dict.Add("Try to connect", new string[]{"접속 재시도", "再接続", ""});
		dict.Add("Download Now", new string[]{"지금 다운로드", "今すぐダウンロード", ""});
		dict.Add("The latest version available.", new string[]{"새 버전 다운로드가 가능합니다.", "新しいバージョンのダウンロードが可能です.", ""});
		dict.Add("Download", new string[]{"다운로드", "ダウンロード", ""});
		dict.Add("You have to download the latest version.", new string[]{"신규 버전을 다운로드해야합니다.", "新しいバージョンをダウンロードする必要があります.", ""});
		// {0} is a composite-format placeholder, filled by the caller after Text returns. Each
		// translation keeps the placeholder, so the same argument fits every language. For
		// example, formatting the Korean result with "X" puts X at the start of the first line,
		// before the Korean verb.
		dict.Add("It is changed into {0}.\r\nWould you like to get the new game now?\r\n(* Keep your game data)", new string[]{"{0}로 변경됐습니다.\r\n새로운 게임을 지금 받을까요?\r\n(* 게임 데이터 유지)", "{0}に変更されました.\r\n新しいゲームを今得るか？\r\n(* ゲームデータ保持)", ""});
		// Proper names get their own entries, so the same Text call that translates menu labels
		// also gives the Korean and Japanese spelling of a name. A name missing from this table is
		// shown in English and reported by the Debug.Log in Text.
		dict.Add("Duran", new string[]{"듀란", "デュラン", ""});
		dict.Add("Klein", new string[]{"클레인", "クレイン", ""});
		dict.Add("Kaishu", new string[]{"카이슈", "カイ", ""});
		dict.Add("Margar", new string[]{"마르가르", "マルガル", ""});
		dict.Add("Leucine", new string[]{"루신", "ルーシン", ""});
		dict.Add("Eascal", new string[]{"애스칼", "アッシュカール", ""});
		dict.Add("Jaycle", new string[]{"제이클", "ジェイクール", ""});
		dict.Add("Martin", new string[]{"마르틴", "マルティン", ""});
		dict.Add("Kai", new string[]{"카이", "カイ", ""});
		dict.Add("Crobie", new string[]{"크로비", "クロビ", ""});
		dict.Add("Case", new string[]{"케이스", "ケース", ""});
		dict.Add("Terrsmith", new string[]{"테르스미스", "テルスミス", ""});
		dict.Add("Torenc", new string[]{"토렌크", "トレンク", ""});
		dict.Add("Barrtom", new string[]{"바르톰", "バルトム", ""});
		dict.Add("Telon", new string[]{"테론", "ティロン", ""});
		dict.Add("Milen", new string[]{"미렌", "ミレン", ""});
		dict.Add("Syuiki", new string[]{"슈이키", "シューイキ", ""});
		dict.Add("Rara", new string[]{"라라", "ララ", ""});
		dict.Add("Liseulei", new string[]{"리스레이", "リスレイ", ""});
		dict.Add("Christine", new string[]{"크리스틴", "クリスティン", ""});
		// Role labels. "Warrior", "Mage" and "Archer" sit next to "Dealer", "Healer", "Tanker" and
		// "Buffer" as separate keys, and each key resolves only through its own entry.
		dict.Add("Warrior", new string[]{"전사", "戦士", ""});
		dict.Add("Mage", new string[]{"마법사", "魔法師", ""});
		dict.Add("Archer", new string[]{"궁수", "射手", ""});
		dict.Add("Dealer", new string[]{"딜러", "攻撃者", ""});
		dict.Add("Healer", new string[]{"힐러", "治療師", ""});
		dict.Add("Tanker", new string[]{"탱커", "守護者", ""});
		dict.Add("Buffer", new string[]{"버퍼", "助け者", ""});
		// Skill names. The translations are free renderings, not word-for-word ones: "Smash"
		// becomes a Korean and Japanese phrase for a hero's strike. Find a skill's displayed text
		// by looking up its English key here, not by translating the English name.
		dict.Add("Sword Strike", new string[]{"난타", "連撃", ""});
		dict.Add("Lightning", new string[]{"뇌격", "雷撃", ""});
		dict.Add("Smash", new string[]{"영웅의 일격", "英雄の一撃", ""});
		dict.Add("Ground Impact", new string[]{"지면 강타", "地面強打", ""});
		dict.Add("Provocation", new string[]{"광역 도발", "広域挑発", ""});
		dict.Add("Team Heal", new string[]{"광역 힐", "広域治療", ""});
		dict.Add("Fireball", new string[]{"화염구", "炎口", ""});
		dict.Add("Blackhole", new string[]{"블랙홀", "ブラックホール", ""});
		dict.Add("Lightning Ball", new string[]{"라이트닝 볼", "ライトニングボール", ""});
		dict.Add("Starfall", new string[]{"섬광", "流星", ""});
		dict.Add("Corpse Explosion", new string[]{"시체 폭발", "死体爆発", ""});
		dict.Add("Blind", new string[]{"블라인드", "ブラインド", ""});
		dict.Add("Magical Arrow", new string[]{"신비한 화살", "魔法の矢", ""});
		dict.Add("Holy Defense", new string[]{"황금 방패", "魔法の盾", ""});
		dict.Add("Divine Shield", new string[]{"빛의 보호막", "光の保護膜", ""});
		dict.Add("Multishot", new string[]{"멀티샷", "マルチショット", ""});
		dict.Add("Burning Arrow", new string[]{"불화살", "火矢", ""});
		dict.Add("Explosion Arrow", new string[]{"폭발 화살", "爆発矢", ""});
		dict.Add("Critical Buff", new string[]{"크리티컬 버프", "クリティカル\u00A0バフ", ""});

		// Words used to build tooltip lines. Short keys such as "Sec" are matched exactly like
		// long sentences, so "sec" or "Sec." would miss and fall back to the English text.
		dict.Add("Cool Time", new string[]{"쿨타임", "クールタイム", ""});
		dict.Add("Sec", new string[]{"초", "秒", ""});
		dict.Add("Buff", new string[]{"버프", "バフ", ""});
		dict.Add("Debuff", new string[]{"디버프", "デバフ", "" });
		dict.Add("Damage", new string[]{"데미지", "ダメージ", "" });
		dict.Add("Heal", new string[]{"힐량", "ヒール量", "" });
		dict.Add("Divine", new string[]{"무적", "無敵", "" });

		// Stat names. "Vitility" is the key exactly as written, so a caller must pass that
		// spelling to get the translation.
		dict.Add("Attack", new string[]{"공격력", "攻撃力", ""});
		dict.Add("SpellPower", new string[]{"주문력", "注文力", "" });
		dict.Add("Vitility", new string[]{"체력", "体力", "" });
		dict.Add("Defence", new string[]{"방어력", "防御力", "" });
		dict.Add("Evade", new string[]{"회피율", "回避率", "" });
		dict.Add("Regen", new string[]{"체력재생", "体力再生", "" });
		dict.Add("Critical", new string[]{"크리티컬", "クリティカル", "" });
		dict.Add("Haste", new string[]{"공속", "攻撃速度", "" });
		// "Cooltime" and "Cool Time" are separate keys that return the same text. Lookup is exact,
		// so each spelling a caller uses needs its own entry. "Spell Power" and "SpellPower" work
		// the same way.
		dict.Add("Cooltime", new string[]{"쿨타임", "クールタイム", "" });
		dict.Add("Resist", new string[]{"저항력", "抵抗力", "" });
		dict.Add("Spell Power", new string[]{"주문력", "注文力", "" });
		dict.Add("Team Critical", new string[]{"아군 크리티컬", "味方クリティカル", "" });
		dict.Add("Duration", new string[]{"지속시간", "持続時間", "" });
		dict.Add("Team Damage Decrease", new string[]{"팀 데미지 감소", "チームのダメージ減少", "" });
		

		dict.Add("Team", new string[]{"팀관리", "Team", ""});
		dict.Add("Add", new string[]{"추가", "追加", ""});
		dict.Add("Assign Unit", new string[]{"유닛 배치", "ユニット配置", ""});
		dict.Add("Unassign Unit", new string[]{"유닛 배치 해제", "ユニット配置解除", ""});
		dict.Add("Power", new string[]{"총 전투력", "総戦闘力", ""});
		dict.Add("Bonus Power", new string[]{"보너스 전투력", "ボーナス戦闘力", ""});
		dict.Add("Hire", new string[]{"고용", "雇用", ""});
		dict.Add("HP Regen", new string[]{"체력회복", "体力回復", ""});
		dict.Add("Attack Speed", new string[]{"공격속도", "攻撃速度", "" });
		dict.Add("Skill CoolTime", new string[]{"스킬 쿨타임", "スキルクールタイム", "" });
		// "Stamina" and "Vitility" both resolve to the same Korean and Japanese word, so two
		// different English labels look identical on screen in those languages.
		dict.Add("Stamina", new string[]{"체력", "体力", "" });

		dict.Add("Now", new string[]{"현재", "現在", ""});
		dict.Add("Level", new string[]{"레벨", "レベル", ""});
		dict.Add("Upgrade", new string[]{"업그레이드", "アップグレード", ""});

		dict.Add("Revival:", new string[]{"부활:", "復活:", ""});

		dict.Add("Stat", new string[]{"스텟", "ステータス", "" });
		dict.Add("Skill", new string[]{"스킬", "スキル", "" });

	
		dict.Add("Inventory", new string[]{"인벤토리", "インベントリ", ""});
		dict.Add("PvP", new string[]{"PvP", "PvP", ""});
		dict.Add("Camp", new string[]{"캠프", "キャンプ", ""});
		dict.Add("Store", new string[]{"상점", "ストア", ""});

		dict.Add("Learn", new string[]{"배우기", "学ぶ", ""});
		dict.Add("Expand Slot:", new string[]{"인벤토리 확장:", "インベントリの\r\n拡張:", ""});
		dict.Add("Upgrade Item", new string[]{"아이템 강화", "アイテム強化", ""});
		dict.Add("Enchant Item", new string[]{"아이템 강화", "アイテム強化", ""});
		dict.Add("Mount", new string[]{"착용", "装置着用", ""});
		dict.Add("Unmount", new string[]{"해제", "解除", ""});
		dict.Add("Extract Magic", new string[]{"마력 추출", "魔力抽出", ""});
		dict.Add("Delete", new string[]{"아이템 삭제", "アイテムの削除", ""});
		dict.Add("Del", new string[]{"삭제", "削除", ""});
		dict.Add("Open", new string[]{"아이템 열기", "アイテムの開く", ""});

		dict.Add("Item Enchant", new string[]{"아이템 강화", "アイテム強化", ""});
		dict.Add("Item Synthesis", new string[]{"아이템 합성", "アイテム合成", ""});
		dict.Add("Reagent", new string[]{"합성액", "合成液", ""});
		dict.Add("Show Roulette", new string[]{"룰렛 열기", "ルーレット開く", ""});
		dict.Add("You can get the daily reward.", new string[]{"출석 보상으로 룰렛을 돌리고 보석을 받으세요^^", "出席補償としてルーレットを回し宝石を受けてください", ""});
		dict.Add("Spin!", new string[]{"돌리기!", "回す!", ""});
		dict.Add("Get Jewel:", new string[]{"보석 받기:", "宝石受け取る:", ""});
		dict.Add("Reward", new string[]{"승리 보상", "勝利の補償", ""});
		dict.Add("Search", new string[]{"상대 찾기", "相手探し", ""});
		dict.Add("Searching", new string[]{"찾는 중", "探し中", ""});
		dict.Add("Jewel", new string[]{"보석", "宝石", ""});
		dict.Add("Gold", new string[]{"골드", "ゴールド", ""});
		dict.Add("Heart", new string[]{"하트", "ハート", ""});
		// Amounts live inside the key and the translation as literal text, not as placeholders.
		// Showing a different quantity needs a new entry, or the caller gets the English string
		// back unchanged.
		dict.Add("Jewel 2,000", new string[]{"보석 2,000개", "宝石2,000個", ""});
		dict.Add("Jewel 10,000", new string[]{"보석 10,000개", "宝石10,000個", ""});
		dict.Add("Jewel 30,000", new string[]{"보석 30,000개", "宝石30,000個", ""});
		dict.Add("Jewel 50,000", new string[]{"보석 50,000개", "宝石50,000個", ""});
		dict.Add("Jewel 100,000", new string[]{"보석 100,000개", "宝石100,000個", ""});
		dict.Add("Jewel 150,000", new string[]{"보석 150,000개", "宝石150,000個", ""});
		dict.Add("Jewel 200,000", new string[]{"보석 200,000개", "宝石200,000個", ""});
		dict.Add("5,000 Gold", new string[]{"5,000 골드", "5,000 ゴールド", ""});
		dict.Add("100,000 Gold", new string[]{"100,000 골드", "100,000 ゴールド", ""});
		dict.Add("Heart 1", new string[]{"하트 1개", "ハート 1個", ""});

		dict.Add("Bonus: +500", new string[]{"보너스: +500개", "ボーナス: +500個", ""});
		dict.Add("Bonus: +5,000", new string[]{"보너스: +5,000개", "ボーナス: +5,000個", ""});
		dict.Add("Bonus: +15,000", new string[]{"보너스: +15,000개", "ボーナス:+15,000個", ""});
		dict.Add("Bonus: +25,000", new string[]{"보너스: +25,000개", "ボーナス: +25,000個", ""});
		dict.Add("Bonus: +50,000", new string[]{"보너스: +50,000개", "ボーナス: +50,000個", ""});
		dict.Add("Bonus: +75,000", new string[]{"보너스: +75,000개", "ボーナス: +75,000個", ""});
		dict.Add("Bonus: +100,000", new string[]{"보너스: +100,000개", "ボーナス: +100,000個", ""});

		// Dollar price labels map to fixed won and yen strings. Nothing is converted at runtime:
		// Text returns whatever local text is written here, so changing a price means editing the
		// key, the translations and any caller that passes the old key.
		dict.Add("0.99$", new string[]{"1,000원", "99¥", ""});
		dict.Add("3.99$", new string[]{"4,900원", "450¥", ""});
		dict.Add("11.99$", new string[]{"14,700원", "1,360¥", ""});
		dict.Add("20.99$", new string[]{"24,500원", "2,250¥", ""});
		dict.Add("40.99$", new string[]{"49,000원", "4,500¥", ""});
		dict.Add("59.99$", new string[]{"73,500원", "6,800¥", ""});
		dict.Add("79.99$", new string[]{"98,000원", "9,000¥", ""});

		dict.Add("1.49$", new string[]{"2,000원", "190¥", ""});
		dict.Add("2.49$", new string[]{"3,000원", "280¥", ""});
		dict.Add("4.99$", new string[]{"6,000원", "550¥", ""});

		dict.Add("3.49$", new string[]{"3,900원", "360¥", ""});
		dict.Add("5.99$", new string[]{"6,800원", "640¥", ""});
		dict.Add("16.99$", new string[]{"19,800원", "1,840¥", ""});
		dict.Add("8.49$", new string[]{"9,800원", "900¥", ""});
		dict.Add("25.99$", new string[]{"29,000원", "2,640¥", ""});

		dict.Add("2.57$", new string[]{"3,000원", "277¥", ""});
		dict.Add("16.31$", new string[]{"19,000원", "1,750¥", ""});

		dict.Add("Ranking", new string[]{"랭킹", "ランキング", ""});
		dict.Add("View", new string[]{"보기", "見る"});
		dict.Add("Achievement", new string[]{"업적","業績", ""});

		dict.Add("Music", new string[]{"음악", "音楽", ""});
		dict.Add("Sound", new string[]{"효과음","効果音", ""});
		dict.Add("On", new string[]{"켜기", "オン", ""});
		dict.Add("Off", new string[]{"끄기", "オフ", ""});
		dict.Add("Write Review", new string[]{"평가 남기기","評価を残す", ""});
		dict.Add("Review", new string[]{"평가","評価", ""});
		// The Korean text uses {0} and {1}, while the Japanese text uses {0} twice. Formatting the
		// Korean result therefore needs at least two arguments; with only one, string.Format
		// throws FormatException.
		dict.Add("If you write a review, you can receive {0} jewels.", new string[]{"* 평가를 하시면 보석 {0}개를 지급해드려요^^\r\n5점을 주시면 확인 후 추가로 {1}개를 더 지급해드립니다.", "評価を残すと、宝石{0}個を支給しています.\r\n5点をいただければ確認後に追加で{0}個を、より支給いたします.", ""});
		dict.Add("Google Play Login", new string[]{"Google Play 계정 로그인","Google Playアカウントのログイン", ""});
		dict.Add("Connected", new string[]{"연결됨", "接続中", ""});
		dict.Add("Login", new string[]{"로그인", "ログイン", ""});
		dict.Add("Contact us", new string[]{"문의하기", "お問い合わせ", ""});
		dict.Add("Contact", new string[]{"문의","お問合せ", ""});
		dict.Add("Kind:", new string[]{"종류:","種類:", ""});
		dict.Add("Content:", new string[]{"내용:","内容:", ""});
		dict.Add("General question", new string[]{"일반 문의", "一般的なお問合せ", ""});
		dict.Add("Billing question", new string[]{"결제 관련 문의", "決済に関するお問合せ", ""});
		dict.Add("Bug report", new string[]{"버그 관련 문의","エラーに関するお問合せ", ""});
		dict.Add("Please input your email address.", new string[]{"이메일 주소를 입력하세요.", "メールアドレスを入力してください.", ""});
		dict.Add("Please input your question.", new string[]{"내용을 입력하세요.", "内容を入力してください.", ""});
		dict.Add("Send", new string[]{"보내기", "送信", ""});
		dict.Add("We will respond within 24 hours.", new string[]{"24시간 내로 답변해드리겠습니다.", "24時間以内に回答いたします.", ""});
		dict.Add("The Google Play account login is required.", new string[]{"Google Play 계정 로그인이 필요합니다.","Google Playアカウントのログインが必要です.", ""});

		dict.Add("Restart", new string[]{"다시 시작", "再開始", ""});
		dict.Add("Unfortunately you are annihilated.\r\nWhat do you want to do?", new string[]{"안타깝게도 전멸했습니다. 어떻게 할까요?", "残念ながら全滅しました.どうしますか?", ""});
		dict.Add("Start again from the first stage", new string[]{"첫 스테이지부터 다시 시작", "最初のステージから再開始", ""});

		dict.Add("Do you want to buy the slot?", new string[]{"슬롯을 구입할까요?", "スロットを買いますか?", ""});
		dict.Add("Do you want to buy the character?", new string[]{"캐릭터를 구입할까요?", "キャラクターを買いますか?", ""});
		dict.Add("Do you want to upgrade the skill?", new string[]{"스킬을 업그레이드 할까요?", "スキルをアップグレードしますか?", ""});
		dict.Add("You have not enough jewel.\r\nDo you want to get more?", new string[]{"보석이 부족합니다. 더 구매할까요?", "宝石が不足してします.もっと買いますか?", ""});
		dict.Add("Enter Shop", new string[]{"상점으로 이동","商店に行く", ""});
		dict.Add("Confirm", new string[]{"확인", "確認", ""});
		dict.Add("Quit", new string[]{"종료", "終了", ""});
		dict.Add("Do you want to quit?", new string[]{"정말로 종료할까요?", "本当に終了しますか?", ""});
		dict.Add("Not enough jewel.", new string[]{"보석이 부족해요.", "宝石が不足してします.", ""});
		dict.Add("Change formation", new string[]{"유닛 배치 변경", "ユニット配置変更", ""});
		dict.Add("We couldn't find a suitable opponent.", new string[]{"적당한 상대를 찾지 못했어요.", "適切な相手が見つけませんでした.", ""});
		dict.Add("You should assign on the slot at least one more unit.", new string[]{"슬롯에 하나 이상의 유닛을 배치해야합니다.", "スロットに1つ以上のユニットを配置する必要があります.", ""});
		dict.Add("The fewer units placed in the unit slot.\r\n* Require 4 or more units.", new string[]{"유닛 슬롯에 배치된 유닛이 적어요.\r\n* 최소 필요 유닛 수: 4", "ユニットスロットに配置されたユニットが少ないです.\r\n* 最小必要ユニット数: 4", "" });
		dict.Add("The fewer units placed in the unit slot.\r\n* Require 6 or more units.", new string[]{"유닛 슬롯에 배치된 유닛이 적어요.\r\n* 최소 필요 유닛 수: 6", "ユニットスロットに配置されたユニットが少ないです.\r\n* 最小必要ユニット数: 6", "" });

		dict.Add("Stage Clear Bonus", new string[]{"스테이지 클리어 보너스", "ステージクリアボーナス", ""});
		dict.Add("Unit Stat", new string[]{"유닛 스탯", "ユニットステータス", ""});

		// Unit suffixes for time spans. "m" and "s" are single-letter keys, so Text("s") returns
		// the Korean or Japanese word for seconds, the same text as the "Sec" entry.
		dict.Add("day", new string[]{"일", "日", "" });
		dict.Add("hour", new string[]{"시", "時", "" });
		dict.Add("m", new string[]{"분", "分", "" });
		dict.Add("s", new string[]{"초", "秒", "" });


		// The key is a short English sentence, but the Korean and Japanese texts state a concrete
		// threshold of 20 battle power. The number lives only in the translations and is not read
		// from any variable.
		dict.Add("Not enough battle power.", new string[]{"전투력 20 이상부터 참여 가능해요.", "戦闘力20以上から参加可能です.", ""});
		dict.Add("Do you want to assign?", new string[]{"배치된 유닛을 교체 할까요?\r\n교체 시 유닛 배치 창을 닫으면\r\n이전 스테이지 부터 다시 시작합니다.", "配置されたユニットを交換したいですか\r\nを交換する際ユニットの配置ウィンドウを閉じると、\r\n以前ステージから再開始します.", ""});
		dict.Add("Do you want to unassign?", new string[]{"배치된 유닛을 슬롯에서 해제할까요?\r\n슬롯에서 해제하고, 유닛 배치 창을 닫으면\r\n이전 스테이지 부터 다시 시작합니다.", "配置されたユニットをスロットから解除しますか?\r\nスロットから解除して、ユニットの配置ウィンドウを閉じると、\r\n以前ステージから再開始します.", ""});
		dict.Add("Show AD", new string[]{"광고보기", "広告を見る", ""});
		dict.Add("Get Jewel", new string[]{"보석 받기", "宝石を受け取る", ""});
		dict.Add("Get Gold", new string[]{"골드 받기", "ゴールドを受け取る", ""});
		dict.Add("You will get the {0} jewels when see the advertisement.", new string[]{"광고를 보시면 보석 {0}개를 지급해드려요.", "広告を見れば宝石{0}個を支給してます.", ""});
		dict.Add("You will get the {0} golds when see the advertisement.", new string[]{"광고를 보시면 {0}골드를 지급해드려요.", "広告を見ればゴールド{0}個を支給してます.", ""});
		dict.Add("Daily Quest", new string[]{"일일 퀘스트","デイリークエスト", ""});
		dict.Add("Kill", new string[]{"적 처치","敵処置", ""});
		dict.Add("If you complete a quest, you can get the {0} jewels.", new string[]{"퀘스트를 완료하면 보석 {0}개를\r\n받을 수 있어요.", "クエストを完了すると、宝石{0}個を\r\n受けることができます.", ""});


		dict.Add("Items upgrading material.", new string[]{"아이템 강화 재료","アイテム強化材料", ""});
		dict.Add("ea", new string[]{"개","個", ""});
		dict.Add("lv", new string[]{"레벨","レベル", ""});
		dict.Add("Light Shoes", new string[]{"가벼운 신발","軽い靴", ""});
		dict.Add("Light Robe", new string[]{"가벼운 로브", "軽いローブ", ""});
		dict.Add("Light Pants", new string[]{"가벼운 바지", "軽いパンツ", ""});
		dict.Add("Light Hat", new string[]{"가벼운 모자", "軽い帽子", ""});
		dict.Add("Light Glove", new string[]{"가벼운 장갑","軽い手袋", ""});
		dict.Add("Light Belt", new string[]{"가벼운 벨트","軽いベルト", ""});
		dict.Add("Noble Seal", new string[]{"고결한 인장","高潔な引張", ""});
		dict.Add("Honor Seal", new string[]{"명예의 인장","の栄光の引張", ""});
		dict.Add("Ruby Ring", new string[]{"루비 반지", "ルビーの指輪", ""});
		dict.Add("Long Sword", new string[]{"장검", "長剣", ""});
		dict.Add("Wooden Wand", new string[]{"나무 완드","木ワンド", "" });
		dict.Add("Wooden Bow", new string[]{"나무 활","木の弓", ""});
		dict.Add("Wooden Shield", new string[]{"나무 방패", "木の盾", ""});
		dict.Add("Wood", new string[]{"나무", "木", ""});
		dict.Add("Bronze Ore", new string[]{"청동 주괴", "青銅バー", ""});
		dict.Add("Essence", new string[]{"정수", "整水", ""});
		dict.Add("Gem", new string[]{"보석", "宝石", ""});
		dict.Add("Wooden Create", new string[]{"나무 상자", "木の箱", ""});
		dict.Add("It contains the treasure.", new string[]{"보물이 들어있어요.","宝物が入っています.", ""});
		dict.Add("Do you want to extract the magic?", new string[]{"마력을 추출할까요?\r\n추출 시 아이템은 파괴됩니다.","魔力を抽出したいですか?\r\n抽出時,アイテムは破壊されます.", ""});
		dict.Add("Do you want to delete the item?", new string[]{"아이템을 버릴까요?", "アイテムを捨てますか?", ""});
		dict.Add("You got the {0} essences.", new string[]{"정수 {0}개를 얻었습니다.", "整水{0}個を獲得しました.", ""});
		dict.Add("You got the {0} honor points.", new string[]{"명예 점수 {0}점을 얻었습니다.", "名誉スコア{0}点を獲得しました.", ""});
		// The English key puts {1} before {0}, while both translations put {0} first. For
		// arguments ("Wood", 3), English shows "You got the 3 Wood." but the Korean and Japanese
		// texts show Wood first, then 3 with a counter word. Callers must pass the item name as
		// {0} and the count as {1}.
		dict.Add("You got the {1} {0}.", new string[]{"{0} {1}개를 얻었습니다.", "{0} {1}個を獲得しました", ""});
		dict.Add("Do you want to enchant the item?", new string[]{"아이템을 강화 할까요?", "アイテムを強化したいですか？", ""});
		dict.Add("Do you want to synthesize the item?", new string[]{"아이템을 합성 할까요?", "アイテムを合成したいですか？", ""});
		dict.Add("Success", new string[]{"성공 확률", "成功確率", ""});
		dict.Add("The item upgrade was successful.", new string[]{"아이템 강화에 성공했어요.", "アイテムの強化に成功しました.", ""});
		dict.Add("The item upgrade was failed.", new string[]{"아이템 강화에 실패했어요.", "アイテムの強化に失敗しました.", ""});
		dict.Add("The synthesis item was successful.", new string[]{"아이템 합성이 성공했어요.", "アイテム合成に成功しました.", ""});
		dict.Add("The synthesis item was failed.", new string[]{"아이템 합성이 실패했어요.", "アイテム合成に失敗しました.", ""});
		dict.Add("You have not enough items for the item upgrade.\r\nDo you want to buy them?", new string[]{"아이템 강화를 하기 위한 아이템이 부족합니다.\r\n보석으로 구매할까요?", "アイテム強化をするためのアイテムが不足しています.\r\n宝石で購入したいですか?", ""});
		dict.Add("Purchase", new string[]{"구매", "購入", ""});
		dict.Add("Inventory is full. You have to make\r\nan empty slot on your inventory.", new string[]{"인벤토리에 아이템을 추가할 공간이 없습니다.\r\n인벤토리를 정리하고 다시 시도해주세요.", "インベントリにアイテムを追加するスペースがありません.\r\nインベントリを整理して、再試行してください.", ""});
		dict.Add("Do you want to expand your inventory?", new string[]{"인벤토리 슬롯을 확장할까요?", "インベントリスロットを拡張しますか?", ""});

		// This key starts with a space, and Text matches it exactly. A caller that passes the
		// sentence without the leading space misses the entry and gets the English text back.
		dict.Add(" When you long touch the skill\r\nbutton, you can use to skill\r\nautomatically set the On/Off.",new string[]{"스킬 버튼을 길게 누르면 자동\r\n 사용 On/Off를 설정할 수 있어요.", "スキルボタンを長押しすると、自動\r\n使用On/ Offを設定することができます.", ""});
		dict.Add("You have purchased the {0} jewels.", new string[]{"보석 {0}개를 구입했습니다.", "宝石{0}個を購入しました.", ""});
		dict.Add("You can purchase the auto\r\nrestart item in the store.", new string[]{"상점에서 자동 재시작 아이템을\r\n구입할 수 있어요.", "商店で自動再開始アイテムを\r\n購入できます.", ""});
		dict.Add("Game Speed x2 2H", new string[]{"게임 스피드 2배 2시간", "ゲームスピード2倍 2時間", ""});
		dict.Add("Game Speed x2 4H", new string[]{"게임 스피드 2배 4시간", "ゲームスピード2倍 4時間", ""});
		dict.Add("Game Speed x2 6H", new string[]{"게임 스피드 2배 6시간", "ゲームスピード2倍 6時間", ""});
		dict.Add("Game Speed x2 12H", new string[]{"게임 스피드 2배 12시간","ゲームスピード2倍 12時間", ""});
		dict.Add("Game Speed x2 30M", new string[]{"게임 스피드 2배 30분","ゲームスピード2倍 30分間", ""});
		dict.Add("Game Speed x2 24H", new string[]{"게임 스피드 2배 24시간","ゲームスピード2倍 24時間", ""});
		dict.Add("Game Speed x2 48H", new string[]{"게임 스피드 2배 48시간","ゲームスピード2倍 48時間", ""});

		dict.Add("Free", new string[]{"무료", "無料", ""});
		dict.Add("Applied for 2 hours", new string[]{"2시간 동안 적용","2時間の間適用", ""});
		dict.Add("Applied for 6 hours", new string[]{"6시간 동안 적용","6時間の間適用", ""});
		dict.Add("Applied for 12 hours", new string[]{"12시간 동안 적용","12時間の間適用", ""});
		dict.Add("Applied for 30 mins(Once a day)", new string[]{"30분 동안 적용(하루에 한 번)","30分間の間適用(一日一回)", ""});

		dict.Add("The item purchase was successfully.", new string[]{"아이템 구입을 완료했습니다.", "アイテムの購入を完了しました.", ""});
		dict.Add("Auto Restart", new string[]{"자동 재시작", "自動再開始", ""});
		dict.Add("Game Speed x2", new string[]{"게임 스피드 2배", "ゲームスピード2倍", ""});
		dict.Add("Linen", new string[]{"리넨", "リネン", ""});

		dict.Add("Light Helmet", new string[]{"가벼운 헬멧", "軽いヘルメット", ""});
		dict.Add("Light Boot", new string[]{"가벼운 부츠", "軽いブーツ", ""});
		dict.Add("Light Armor", new string[]{"가벼운 아머", "軽いアーマー", ""});
		dict.Add("Metal Create", new string[]{"금속 상자","金属の箱", ""});
		dict.Add("Produce", new string[]{"제작","製作", ""});
		dict.Add("It will be produced every {0} minutes.", new string[]{"{0}분에 한 개가 제작됩니다.","{0}分に一個製作されます.", ""});
		dict.Add("Get", new string[]{"수거", "回収", ""});
		dict.Add("It will be produced every day.", new string[]{"하루에 한 개가 제작됩니다.","一日に一個製作されます.", ""});
		dict.Add("Rare Item", new string[]{"레어 아이템","レアアイテム", ""});
		dict.Add("You have got the item: ", new string[]{"아이템 획득: ", "アイテム獲得: ", ""});
		dict.Add("Upgrading the item is destroyed when failure.\r\nHowever do you want to upgrade?", new string[]{"아이템 업그레이드 실패 시 아이템이 파괴됩니다.\r\n그래도 업그레이드 할까요?","アイテムアップグレードが失敗した場合のアイテムが破壊されます.\r\nそれでもアップグレードしたいですか?", ""});

		dict.Add("Rapid Recovery", new string[]{"급회복","級回復", ""});
		dict.Add("Attack Speed Buff", new string[]{"공속 버프","攻撃速度バフ", ""});
		dict.Add("Team Attack Speed", new string[]{"아군 공격 속도","味方の攻撃速度", ""});

		dict.Add("HP Regen Buff", new string[]{"체력 재생 버프", "体力再生バフ", ""});
		dict.Add("Team HP Regen", new string[]{"아군 체력 재생 ","味方の体力再生", ""});
		dict.Add("Defence Buff", new string[]{"방어력 버프", "防御力バフ", ""});
		dict.Add("Team Defence", new string[]{"아군 방어력","味方防御力", ""});
		dict.Add("Weakness", new string[]{"쇠약화","衰弱", ""});
		dict.Add("Enemies Weakness", new string[]{"적군 쇠약화","敵衰弱", ""});

		dict.Add("You got the {0} jewels.", new string[]{"보석 {0}개를 획득했습니다.","宝石{0}個を獲得しました.", ""});
		dict.Add("You got the {0} golds.", new string[]{"{0} 골드를 획득했습니다.","{0}金を獲得しました.", ""});
		dict.Add("You got the item.", new string[]{"아이템을 획득했습니다.","アイテムを獲得しました.", ""});

		dict.Add("Do you want to buy the 1 heart?", new string[]{"부족한 1 하트를 구입할까요?","足りない1ハートを買いますか?", ""});

		// {3:n0} formats the fourth argument as a number with group separators and no decimals, so
		// 12345 becomes "12,345" in cultures that use a comma. Each translation keeps the same
		// format specifier so all languages show the value the same way.
		dict.Add("Record: {0}/{1}  Win Rate: {2}%  Team Power: {3:n0}", new string[]{"전적: {0}승 {1}패  승률: {2}%  팀 전투력: {3:n0}", "戦績: {0}勝 {1}敗  勝率:{2}%  チーム戦闘力: {3:n0}", ""});
		dict.Add("Total Record: {0}/{1}  Win Rate: {2}%", new string[]{"총 전적: {0}승 {1}패  승률: {2}%","全戦績: {0}勝 {1}敗  勝率:{2}%", ""});
		dict.Add("Team Battle Power: {0:n0}", new string[]{"팀 전투력: {0:n0}", "チーム戦闘力: {0:n0}", ""});
		// The English key says "{0}th", but the translations put {0} straight before the word for
		// stage, so the ordinal suffix appears only in English.
		dict.Add("Start again from the {0}th stage", new string[]{"{0} 스테이지부터 다시 시작", "{0} ステージから 再開始", ""});
		dict.Add("Do you want to buy the {0} gold?", new string[]{"부족한 {0}골드를 구입할까요?", "足りない{0}ゴールドを買いますか?", ""});

		dict.Add("You can PvP after {0}.", new string[]{"{0} 후에 PvP가 가능합니다.", "{0} 後PvPが可能です.", ""});

		dict.Add("Bonus Stat", new string[]{"보너스 스탯", "ボーナスステータス", "" });
		dict.Add("Info", new string[]{"정보","情報", ""});
		dict.Add("All gears in the inventory", new string[]{"인벤토리내 모든 장비","インベントリのすべての機器", ""});
		dict.Add("Please input your nickname to use\r\nin the game.", new string[]{"게임에서 사용할 이름을 입력해 주세요.", "ゲームで使用する名前を入力してください.", ""});
		dict.Add("We're pleased to offer the 2x Game Speed Up Item(2 Hours)\r\n(* You can also use this item\r\nin the store for free.)", new string[]{"가입 환영으로 게임 속도 2배속(2시간)\r\n아이템을 지급합니다.\r\n(* 상점에서도 하루에 한 번 무료로 \r\n이용할 수 있어요.)", "登録ようこそにゲームの速度2倍速（2時間）\r\nアイテムを支給します.\r\n（* 店でも一日一回無料で\r\n利用することができますよ.）", ""});
		dict.Add("Reward Item", new string[]{"보상 아이템","報酬アイテム", ""});
		dict.Add("Badge", new string[]{"뱃지", "バッジ", ""});

		// Ranking bands are plain text. Each band string, including forms such as "21th-30th",
		// must be passed exactly as written here to be translated.
		dict.Add("1st-3rd", new string[]{"1위-3위", "1位-3位", ""});
		dict.Add("4th-10th", new string[]{"4위-10위", "4位-10位", ""});
		dict.Add("11th-20th", new string[]{"11위-20위", "11位-20位", ""});
		dict.Add("21th-30th", new string[]{"21위-30위","21位-30位", ""});
		dict.Add("1st-5th", new string[]{"1위-5위", "1位-5位", ""});
		dict.Add("6th-20th", new string[]{"6위-20위","6位-20位", ""});
		dict.Add("21th-50th", new string[]{"21위-50위","21位-50位", ""});
		dict.Add("51th-100th", new string[]{"51위-100위","51位-100位", ""});
		dict.Add("51th-200th", new string[]{"51위-200위","51位-200位", ""});
		dict.Add("51th-300th", new string[]{"51위-300위","51位-300位", ""});
		dict.Add("Jewel {0}ea", new string[]{"보석 {0}개", "宝石{0}個", ""});
		dict.Add("{0} Gold", new string[]{"{0} 골드","{0} ゴールド", ""});
		// "Gloabl" is the key exactly as written. Text("Global") would not match it and would
		// return the English word.
		dict.Add("Gloabl", new string[]{"전체 국가", "グローバル", ""});
		dict.Add("Local", new string[]{"로컬", "ローカル", ""});
		dict.Add("Select:", new string[]{"랭킹 선택:", "選択:", ""});
		dict.Add("Previous Season Ladder Ranking", new string[]{"이전 시즌 래더 랭킹", "前シーズンラダーランキング", ""});
		dict.Add("Current Season Ladder Ranking", new string[]{"현재 시즌 래더 랭킹","現在シーズンラダーランキング", ""});

		dict.Add("Previous Newbie Ladder Ranking", new string[]{"이전 시즌 초보 래더 랭킹", "前のシーズン初心者ラダーランキング", ""});
		dict.Add("Current Newbie Ladder Ranking", new string[]{"현재 시즌 초보 래더 랭킹","現在シーズン初心者ラダーランキング", ""});
		dict.Add("Previous Event Ladder Ranking", new string[]{"이전 시즌 이벤트 래더 랭킹","前のシーズンのイベントラダーランキング", ""});
		dict.Add("Current Event Ladder Ranking", new string[]{"현재 시즌 이벤트 래더 랭킹", "現在のシーズンイベントラダーランキング", ""});

		dict.Add("PvP 3:3 Ranking", new string[]{"PvP 3:3 랭킹", "PvP 3:3 ランキング", ""});
		dict.Add("PvP 5:5 Ranking", new string[]{"PvP 5:5 랭킹", "PvP 5:5 ランキング", ""});
		dict.Add("PvP 8:8 Ranking", new string[]{"PvP 8:8 랭킹", "PvP 8:8 ランキング", ""});
		dict.Add("Receive", new string[]{"받기", "入手", ""});
		dict.Add("Remain", new string[]{"남은 시간","残り時間", ""});
		dict.Add("Season Ladder", new string[]{"시즌 래더","シーズンラダー", ""});
		dict.Add("Invite Guild", new string[]{"길드 초대","ギルド招待", ""});
		dict.Add("Request Friend", new string[]{"친구 초대","友達を招待", ""});
		dict.Add("Report", new string[]{"신고","レポート", ""});

		dict.Add("To apply the VIP item\r\nyou have to restart the game.", new string[]{"VIP 아이템을 적용하기위해\r\n게임을 다시 시작해야합니다.","VIPアイテムを適用するために,\r\nゲームを再起動する必要がします.", ""});
		dict.Add("VIP Package 1", new string[]{"VIP 패키지 1", "VIPパッケージ1", ""});
		dict.Add("VIP Package 2", new string[]{"VIP 패키지 2", "VIPパッケージ2", ""});
		dict.Add("Daily: Game Speed 2X(2 Hour), Magic Item Find Change +30%(2 Hour)", new string[]{"매일: 게임속도 2배속(2 시간), 매직 아이템 획득 확률+30%(2 시간)", "毎日:ゲームの速度2倍速(2時間),マジックアイテム獲得確率+30％(2時間)", ""});
		dict.Add("Daily: Game Speed 2X(12 Hour), Magic Item Find Change +30%(12 Hour)", new string[]{"매일: 게임속도 2배속(12 시간), 매직 아이템 획득 확률+30%(12 시간)", "毎日:ゲームの速度2倍速(12時間),マジックアイテム獲得確率+30％(12時間)", ""});
		dict.Add("Not enough heart for PvP.", new string[]{"하트가 부족합니다.", "ハートが不足します.", ""});
		dict.Add("Not enough heart.", new string[]{"하트가 부족합니다.", "ハートが不足します.", ""});

		dict.Add("Check out the gift box\r\nin the inventory menu.", new string[]{"인벤토리 메뉴의 선물함을\r\n확인해보세요.", "インベントリメニューの物を\r\n確認してください.", ""});
		dict.Add("You have to update the latest version.", new string[]{"최신 버전으로 업데이트를 해야합니다.\r\n구글 플레이->(좌측 메뉴)내 앱/게임 목록->모두의알피지 항목에서 업데이트 가능 유무를 확인하시고, 게임 업데이트를 실행해주세요.","最新バージョンに更新する必要があります.", ""});
		dict.Add("Sword of Knight", new string[]{"기사의 검", "騎士の剣", ""});
		dict.Add("Staff of Chaos", new string[]{"혼돈의 지팡이","混沌の杖", ""});
		dict.Add("Bow of Slaughter", new string[]{"학살의 활", "虐殺の弓", ""});
		dict.Add("Game Paused", new string[]{"게임 일시정지", "ゲーム一時停止", ""});
		dict.Add("Set Auto", new string[]{"자동 설정", "自動設定", ""});
		dict.Add("Unset Auto", new string[]{"자동 설정 해제", "自動設定を解除", ""});

		dict.Add("Epic Item Random Box", new string[]{"에픽 아이템 랜덤 박스","エピックアイテムランダムボックス", ""});
		dict.Add("You can get an epic item by random.", new string[]{"에픽 아이템 중 한 개를 랜덤으로 받습니다.", "エピックアイテムの中一個をランダムに受け取ります.", ""});
		dict.Add("Legend~Artifact Item Random Box", new string[]{"전설~유물 아이템 랜덤 박스", "伝説~遺物アイテムランダムボックス", ""});
		dict.Add("Artifact Item Random Box", new string[]{"유물 방어구 아이템 랜덤 박스","遺物防具アイテムランダムボックス", ""});
		dict.Add("You can get a legend item or an artifact item by random.", new string[]{"전설~유물 아이템 중 한 개를 랜덤으로 받습니다.", "伝説や遺物アイテムの中一個をランダムに受け取ります.", ""});
		dict.Add("You can get an artifact item by random.", new string[]{"유물 방어구 아이템 중 한 개를 랜덤으로 받습니다.", "遺物防具アイテムの中一個をランダムに受け取ります.", ""});
		dict.Add("Max Clear Stage: {0}", new string[]{"최고 클리어 스테이지: {0}", "最高クリアステージ: {0}", ""});

		// Bracketed tags, such as a hex value in brackets and [-], are copied unchanged into each
		// translation. The UI text renderer then applies the same colouring whichever language
		// Text returns, and the {0} to {2} percentages stay inside their coloured spans.
		dict.Add("Drop Rate: [00FF00]Rare({0}%)[-] [FF00FF]Epic({1}%)[-] [FF0000]Legend({2}%)[-]", new string[]{"드랍율: [00FF00]레어({0}%)[-] [FF00FF]에픽({1}%)[-] [FF0000]전설({2}%)[-]","ドロップ率: [00FF00]レア({0}%)[-] [FF00FF]エピック({1}%)[-] [FF0000]伝説({2}%)[-]", ""});
		dict.Add("Greatsword of Chaos", new string[]{"혼돈의 대검","カオスのグレートソード", ""});
		dict.Add("Artifact", new string[]{"유물","遺物", ""});
		dict.Add("Longbow of Ancient", new string[]{"고대의 장궁", "古代のロングボウ", ""});
		dict.Add("Staff of King", new string[]{"왕의 스태프","王のスタッフ", ""});
		dict.Add("Shield Wall", new string[]{"철벽 방패","鉄壁の盾", ""});
		dict.Add("Substance", new string[]{"마법 물질","魔法の物質", ""});
		dict.Add("Rune", new string[]{"룬","ルーン", ""});
		dict.Add("Magic Chance", new string[]{"매직 찬스","マジックチャンス", ""});
		dict.Add("Gold Increase", new string[]{"골드 획득량","ゴールド獲得量", ""});
		dict.Add("Jewel Increase", new string[]{"보석 획득량","宝石獲得量", ""});
		dict.Add("Attack(SpellPower)", new string[]{"공격력(주문력)","攻撃力(注文力)", ""});
		dict.Add("Do you want to expand your rune slot?", new string[]{"룬 슬롯을 추가할까요?", "ルーンスロットを追加しますか?", ""});
		dict.Add("It applies to all characters.", new string[]{"모든 캐릭터에 적용됩니다.","すべての文字に適用されます.", ""});

		dict.Add("* You can get the season reward item via your gift box when finished current season.", new string[]{"* 시즌 종료 후 보상 아이템은 선물함으로\r\n발송 됩니다.","シーズン終了後の補償アイテムは\r\nギフトボックスに発送されます.", ""});
		dict.Add("Reply", new string[]{"답장","返信", ""});
		dict.Add("Title", new string[]{"제목","タイトル", ""});
		dict.Add("Input the title please.", new string[]{"제목을 입력하세요.", "タイトルを入力してください.", ""});
		dict.Add("Input the e-mail please.", new string[]{"이메일 주소를 입력하세요.", "メールアドレスを入力して下さい.", ""});
		dict.Add("Input the content please.", new string[]{"내용을 입력하세요.", "内容を入力してください.", ""});
		dict.Add("Message sent successfully.", new string[]{"메시지가 전송 됐어요.","メッセージが送信されました.", ""});

		// These input prompts and the error messages above are different keys with the same Korean
		// and Japanese text. Changing one entry does not change the other.
		dict.Add("Touch here to type the title", new string[]{"제목을 입력하세요.", "タイトルを入力してください.", ""});
		dict.Add("Touch here to type the e-mail", new string[]{"이메일 주소를 입력하세요.", "メールアドレスを入力して下さい.", ""});
		dict.Add("Touch here to type the content", new string[]{"내용을 입력하세요.", "内容を入力してください.", ""});
		dict.Add("Performance", new string[]{"성능","性能", ""});
		dict.Add("High", new string[]{"높음","高", ""});
		dict.Add("Midium", new string[]{"중간","中", ""});
		dict.Add("Low", new string[]{"낮음","低", ""});
		dict.Add("* The newbie only can participate in this ladder.(14 days before join)", new string[]{"* 14일 이전에 가입한 신규 유저만 참여\r\n가능합니다.","* 14日前に登録した新規ユーザーのみ参加\r\n可能です。", ""});
		dict.Add("Newbie", new string[]{"초보자","初心者", ""});
		dict.Add("Event", new string[]{"이벤트","イベント", ""});
		dict.Add("Previous season ranker can not participation.\r\nYou can participation next season.", new string[]{"이전 시즌 랭커는 참여할 수 없습니다.\r\n다음 시즌에 참여 가능합니다. ", "以前シーズンのランカーは参加できません.\r\n次のシーズンに参加できます.", ""});
		dict.Add("You can not participation.", new string[]{"초보자만 참여 가능합니다.", "初心者のみ参加可能です.", ""});
		dict.Add("Official Website", new string[]{"공식 사이트","公式ウェブサイト", ""});
		dict.Add("Device Change", new string[]{"기기 이전","機器移転", ""});
		dict.Add("Change", new string[]{"이전","移転", ""});
		dict.Add("The device is changed.\r\nYou have to restart.", new string[]{"디바이스 변경이 완료됐습니다.\r\n적용을 위해 게임을 다시 시작합니다.","デバイスの変更が完了しました.\r\nゲームを再起動します.", ""});
		dict.Add("You can't to change the device.", new string[]{"이전 가능한 다른 계정이 없습니다.","移転可能な別のアカウントがありません.", ""});
		dict.Add("Sell", new string[]{"판매","販売", ""});
		dict.Add("Do you want to sell the items?", new string[]{"아이템을 판매할까요?","アイテムを販売しますか？", ""});
		dict.Add("Item Sell", new string[]{"아이템 판매","アイテム販売", ""});
		dict.Add("Facebook", new string[]{"공식 카페","Facebook", ""});
		dict.Add("Exchange", new string[]{"교환","交換", ""});
		dict.Add("You have not enough the source.", new string[]{"원재료가 부족합니다.","原材料が不足しています.", ""});

		dict.Add("Sapphire", new string[]{"사파이어","サファイア", ""});
		dict.Add("All item that meet the condition", new string[]{"조건에 맞는 모든 아이템","条件を満たすべてのアイテム", ""});
		dict.Add("Normal", new string[]{"일반","ノーマル", ""});
		dict.Add("Gear", new string[]{"장비","装備", ""});
		dict.Add("Rare", new string[]{"레어","レア", ""});
		dict.Add("Epic", new string[]{"에픽","エピック", ""});

		dict.Add("Check Latest Version", new string[]{"최신 버전 확인","最新バージョンの確認", ""});
		dict.Add("Latest Version", new string[]{"최신 버전","最新バージョン", ""});
		dict.Add("Need to update", new string[]{"업데이트 필요","アップデートが必要", ""});
		dict.Add("Current Version", new string[]{"현재 버전","現在のバージョン", ""});
		dict.Add("How to update", new string[]{"업데이트 방법","アップデート方法", ""});
		dict.Add("Please run the Google Play -> My app/game list -> EveryoneRPG app update.\r\n\r\n*EveryoneRPG app information page is a problem that does not change update button.", new string[]{"구글 플레이 -> 내 앱/게임 목록 -> 모두의알피지 게임 업데이트를 실행해주세요.\r\n\r\n* 모두의알피지 앱 정보 페이지에서는 업데이트가 있어도 업데이트 버튼으로 바뀌지 않는 문제가 있습니다.", "Googleプレイストア -> マイアプリ/ゲームリスト -> EveryoneRPGの更新を実行してください.\r\n\r\n* EveryoneRPG情報ページでは、更新があっても更新ボタンで変わらない問題があります.", ""});
		dict.Add("You have to move the rune on your inventory first.", new string[]{"룬을 인벤토리에 넣고 시도해주세요.","ルーンをインベントリに入れた後、試してください.", ""});

		dict.Add("Gold Skin", new string[]{"골드 스킨","ゴールドスキン", ""});
		dict.Add("War Helm", new string[]{"전쟁 투구", "戦争ヘルム", ""});
		dict.Add("Deaths Bargain", new string[]{"죽음의 합의","死の合意", ""});
		dict.Add("Stage Clear Reward", new string[]{"스테이지 클리어 보상","ステージクリア報酬", ""});
		dict.Add("Get Reward To My Gift Box", new string[]{"선물함으로 받기","ギフトボックスに受信", ""});

		dict.Add("Daily Item Box(30 days)", new string[]{"매일 아이템 박스(30일)","毎日ギフトボックス(30日)", ""});
		dict.Add("Daily: Game Speed 2X(6 Hour), Jewel 5,000ea", new string[]{"매일: 게임속도 2배(6 시간), 보석 5,000개","毎日:ゲームの速度の2倍(6時間),宝石5,000個", ""});
		dict.Add("Current Applied:", new string[]{"현재 적용:", "現在に適用:", ""});
		dict.Add("Unapplied", new string[]{"미적용", "適用されていない", ""});
		dict.Add("Slippers of Martyrdom", new string[]{"순교의 끌신", "殉教の靴", ""});
		dict.Add("Dreadplate Sabatons", new string[]{"공포의 발덮개", "恐怖のブーツ", ""});
		dict.Add("Robe of Hell", new string[]{"지옥의 로브", "地獄のローブ", ""});
		dict.Add("Hood of Lord", new string[]{"대영주의 후드","代藩主のフード", ""});
		dict.Add("Hands of Monarch", new string[]{"군주의 손아귀","君主の手", ""});
		dict.Add("Belt of Tyrant", new string[]{"폭군의 벨트","暴君のベルト", ""});
		dict.Add("Jewelry Watcher", new string[]{"감시자의 장신구","モニターの装身具", ""});
		dict.Add("Ring of Mystery", new string[]{"신비의 반지","神秘のリング", ""});
		dict.Add("Draconian Doomshield", new string[]{"용족 파멸 방패","龍族破滅の盾", ""});
		dict.Add("Reset Stats and Skills of All Characters", new string[]{"모든 캐릭터 스텟과 스킬 리셋", "すべてのキャラクターステータスおよびスキルリセット", ""});
		dict.Add("The investment will be paid back with golds and jewels.", new string[]{"투자한 골드와 보석을 다시 지급받고, 환생 합니다.", "投資した金や宝石を再支給されます.", ""});
		dict.Add("All stats and skills are reset.", new string[]{"모든 스탯과 스킬이 초기화 되었습니다.", "すべてのステータスおよびスキル初期化しました.", ""});
		dict.Add("Total Refund Gold", new string[]{"총 환급 골드", "総償還金", ""});
		dict.Add("Total Refund Jewel", new string[]{"총 환급 보석", "総償還宝石", ""});
		dict.Add("Honor Point", new string[]{"명예 점수", "名誉スコア", ""});
		dict.Add("My Honor Point", new string[]{"내 명예 점수", "私の名誉スコア", ""});
		dict.Add("Honor Point Store", new string[]{"명예 점수 상점", "名誉スコア店", ""});
		dict.Add("Open Store", new string[]{"상점 열기", "ストアオープン", ""});
		dict.Add("Point", new string[]{"점", "ポイント", ""});
		dict.Add("Do you want to buy?", new string[]{"구입 할까요?", "購入しますか？", ""});
		dict.Add("Hit", new string[]{"명중율", "命中率", ""});
		dict.Add("Tough", new string[]{"강인함", "強さ", ""});
		dict.Add("Use", new string[]{"사용", "使用", ""});
		// "Game Speed 2X(6 Hour)" is a fixed label, while the next entry takes the hour count as
		// {0}. Callers choose between them by key.
		dict.Add("Game Speed 2X(6 Hour)", new string[]{"게임속도 2배속(6 시간)", "ゲームの速度2倍速(6時間)", ""});
		dict.Add("Game Speed 2X({0} Hour)", new string[]{"게임속도 2배속({0} 시간)", "ゲームの速度2倍速({0}時間)", ""});
		dict.Add("Stage Adjust", new string[]{"스테이지 조정", "ステージ補正", ""});
		dict.Add("Would you want to restart at the {0} stage?", new string[]{"{0}번째 스테이지에서 다시 시작할까요?", "{0}ステージで再起動したいですか？", ""});
		// The only placeholder here is {1}, so the caller must pass at least two format arguments;
		// with one, string.Format throws FormatException. The first argument does not appear in
		// the text.
		dict.Add("Term: {1}", new string[]{"기간: {1}", "期間: {1}", ""});
	}
	/// <summary>
	/// Returns the display text for s in the current language. s is the English key. The result may
	/// still contain placeholders for the caller to fill with string.Format. Text never adds to
	/// dict and never calls Init itself.
	/// </summary>
	public static string Text(string s)
	{
		// Only Korean and Japanese have columns in dict. Every other language skips the lookup and
		// falls through to return s, so English is used as the default text.
		if (DataManager.language == SystemLanguage.Korean || DataManager.language == SystemLanguage.Japanese) 
		{
			// The empty array is only a starting value: TryGetValue always overwrites its out
			// argument and sets it to null when the key is missing, so l is either the stored
			// array or null.
			var l = new string[]{};
			dict.TryGetValue( s, out l);

			// A missing key, including every key when Init has not run, ends here. The English
			// text is shown instead of failing.
			if( l == null)
			{
				// Logs each miss with the key, so untranslated strings can be found in the Unity
				// console. A key looked up every frame logs every frame.
				Debug.Log("null:"+s);
				return s;
			}

			// The two checks map directly to array slots: Korean reads index 0 and Japanese reads
			// index 1. An entry whose slot holds an empty string would show blank text rather than
			// fall back to English.
			if (DataManager.language == SystemLanguage.Korean)
			{
				return  l[0];
			}
			if (DataManager.language == SystemLanguage.Japanese)
			{
				return l[1];
			}
			
			// Reached only if the language is neither Korean nor Japanese, which the outer check
			// has already excluded, so it returns the English key like the final return.
			return s;
		}

		// Any language other than Korean and Japanese gets the key unchanged, so English text
		// comes straight from the strings callers pass in.
		return s;
	}

}
