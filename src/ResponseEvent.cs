/*
 * Works out which events are running at a given time and turns that into lists of quest, gacha,
 * shop and area catalog numbers that are open or closed. GetEnableEventPeriod is the core step: it
 * scans the daily, weekly and once schedules in data.integration and builds an EventPeriod for
 * each entry whose window contains the given time. The public queries then join those periods to
 * EventStatus records by event_cn through FindStatus. They either collect catalog numbers from
 * running events or, in the Disable variants, from events that have no running period. Every
 * time-based query recomputes the periods, so results depend only on data and the time passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// イベント情報
/// </summary>
public class ResponseEvent {
	/// <summary>
	/// Records which of the three schedule arrays produced an EventPeriod.
	/// </summary>
	public enum EDateType {
		eDAILY = 0,	// 毎日
		eWEEKLY = 1,	// 毎週
		eONCE = 2		// 期間
	}
	public class EventData {
		public EventIntegration integration { get; set; }
	}
	/// <summary>
	/// 統合
	/// </summary>
	public class EventIntegration {
		/// <summary>
		/// Holds the contents of each event keyed by event_cn; the daily, once and weekly arrays
		/// hold only timing and point back here through event_cn.
		/// </summary>
		public EventStatus[] list { get; set; }
		public EventDaily[] daily { get; set; }
		public EventOnce[] once { get; set; }
		public EventWeekly[] weekly { get; set; }
	}
	public class EventDaily {
		public int event_no { get; set; }
		/// <summary>
		/// Parsed with TimeSpan.Parse and added to the day's midnight; a null open_time means
		/// midnight, and a null close_time means the next midnight.
		/// </summary>
		public string open_time { get; set; }	// 00:00
		public string close_time { get; set; }	// 00:00
		public int event_cn { get; set; }
	}
	public class EventOnce {
		public int event_no { get; set; }
		/// <summary>
		/// Parsed with DateTime.Parse; a null open_date becomes DateTime.MinValue and a null
		/// close_date becomes DateTime.MaxValue, so that side has no limit.
		/// </summary>
		public string open_date { get; set; }	// YYYY-MM-DD HH:NN:SS
		public string close_date { get; set; }	// YYYY-MM-DD HH:NN:SS
		public int event_cn { get; set; }
	}
	/// <summary>
	/// Reuses the daily time fields and only fires on the weekday given by open_weekday, which
	/// counts Monday as 1 and Sunday as 7.
	/// </summary>
	public class EventWeekly : EventDaily {
		public int open_weekday { get; set; }	// 1:月曜, 2:火曜, 3:水曜, 4:木曜, 5:金曜, 6:土曜, 7:日曜
	}
	public class EventStatus {
		public int event_cn { get; set; }
		public string event_name { get; set; }			// 表示用イベント名
		public CatalogNo[] gacha { get; set; }	// 5:ガチャ
		public CatalogNo[] quest { get; set; }	// 7:クエスト
		public CatalogNo[] area { get; set; }	// 8:エリア(仮)
		public CatalogNo[] shop { get; set; }	// 9:ショップ
		public CatalogNo[] item { get; set; }	// クエリボード表示用
		public EventText compose_fever { get; set; }	// 獣神降臨バナー
		public EventText evolution_sale { get; set; }	// 進化バナー
		public EventText modifier_sale { get; set; }	// 補正バナー
		public EventRate battle_fever { get; set; }		// バトルフィーバーバナー
	}
	public class EventText {
		public string name { get; set; }
		public string detail { get; set; }
	}
	public class EventRate : EventText {
		public int rate { get; set; }
	}
	// 処理用
	public class EventPeriod {
		/// <summary>
		/// Built by GetEnableEventPeriod with absolute open and close times, and only for a window
		/// that contains the time it was built for.
		/// </summary>
		public EDateType date_type;
		public int event_cn;
		public DateTime open_date;
		public DateTime close_date;
	}
	// データ
	public EventData data { get; set; }
	/// <summary>
	/// ステータス検索
	/// </summary>
	/// <param name="cn">イベントcn</param>
	/// <returns></returns>
	public EventStatus FindStatus(int cn) {
		// Linear search that returns the first status with a matching event_cn, so a later entry
		// with the same event_cn is never returned.
		if (data == null || data.integration == null) return (null);
		foreach (var p in data.integration.list) {
			if (p.event_cn == cn) return (p);
		}
		return (null);
	}
	/// <summary>
	/// クエスト一覧
	/// </summary>
	/// <param name="now"></param>
	/// <returns></returns>
	public Dictionary<int, EventPeriod> GetEventQuest(DateTime now) {
		// Maps every quest cn named by any event, running or not, to the running period that
		// closes latest. A quest whose events are all closed maps to null.
		var dic = new Dictionary<int, EventPeriod>();
		if (data == null || data.integration == null) return dic;
		var list = GetEnableEventPeriod(now);
		foreach (var p in data.integration.list) {
			if (p.quest == null) continue;
			// イベント期間情報を取得
			var pioid = list.FirstOrDefault(x => x.event_cn == p.event_cn);
			foreach (var q in p.quest) {
				if (q == null) continue;
				if (!dic.ContainsKey(q.cn)) {
					dic[q.cn] = pioid;
				} else {
					// 長い期限で更新する
					if (pioid == null) continue;
					if ((dic[q.cn] == null) || dic[q.cn].close_date < pioid.close_date) dic[q.cn] = pioid;
				}
			}
		}
		return (dic);
	}
	/// <summary>
	/// クエスト一覧
	/// </summary>
	/// <param name="now"></param>
	/// <returns></returns>
	public Dictionary<int, EventPeriod> GetEnableEventQuest(DateTime now) {
		// Only quests of running events are included. When a quest appears in several periods, the
		// later close wins: closes at 18:00 and 23:00 keep 23:00, and a tie keeps the first one
		// found.
		var dic = new Dictionary<int, EventPeriod>();
		if (data == null || data.integration == null) return dic;
		var list = GetEnableEventPeriod(now);
		foreach (var p in list) {
			var status = FindStatus(p.event_cn);
			if (status == null || status.quest == null) continue;
			foreach (var q in status.quest) {
				if (!dic.ContainsKey(q.cn) || dic[q.cn].close_date < p.close_date) dic[q.cn] = p;
			}
		}
		return (dic);
	}
	/// <summary>
	/// クエスト登壇していないもの
	/// </summary>
	/// <param name="now"></param>
	/// <returns></returns>
	public List<int> GetDisableEventQuest(DateTime now) {
		// Collects the quest cns of every event that has no running period. Repeats are kept, and
		// a cn is added even if another running event also lists it.
		var list = new List<int>();
		if (data == null || data.integration == null) return (list);
		var period = GetEnableEventPeriod(now);
		foreach (var p in data.integration.list) {
			if (p.quest == null) continue;
			var newlist = period.Any(x => x.event_cn == p.event_cn);
			if (newlist) continue;
			list.AddRange(p.quest.Select(x => x.cn));
		}
		return (list);
	}
	/// <summary>
	/// ガチャ一覧
	/// </summary>
	/// <param name="now"></param>
	/// <returns></returns>
	public List<int> GetEnableEventGacha(DateTime now) {
		var list = new List<int>();
		if (data == null || data.integration == null) return (list);
		var period = GetEnableEventPeriod(now);
		foreach (var p in period) {
			var status = FindStatus(p.event_cn);
			if (status == null || status.gacha == null) continue;
			foreach (var g in status.gacha) {
				list.Add(g.cn);
			}
		}
		// Distinct removes cns that appear in more than one running event or period, keeping the
		// first order of appearance.
		return (list.Distinct().ToList());
	}
	/// <summary>
	/// 表示できない期間限定ガチャ一覧
	/// </summary>
	/// <param name="now"></param>
	/// <returns></returns>
	public List<int> GetDisableEventGacha(DateTime now) {
		// Gathers gacha cns from events with no running period, without removing repeats.
		var list = new List<int>();
		if (data == null || data.integration == null) return (list);
		var peroid_enable = GetEnableEventPeriod(now);
		foreach (var p in data.integration.list) {
			if (p.gacha == null) continue;
			if (peroid_enable.Any(x => x.event_cn == p.event_cn)) continue;
			foreach (var g in p.gacha) {
				list.Add(g.cn);
			}
		}
		return (list);
	}
	/// <summary>
	/// ショップ一覧
	/// </summary>
	/// <param name="now"></param>
	/// <returns></returns>
	public Dictionary<int, string> GetEnableEventShopStatus(DateTime now) {
		var dict = new Dictionary<int, string>();
		if (data == null || data.integration == null) return (dict);
		var list = GetEnableEventPeriod(now);
		foreach (var p in list) {
			var status = FindStatus(p.event_cn);
			if (status == null || status.shop == null) continue;
			foreach (var g in status.shop) {
				// The first running event to list a shop cn supplies its event_name. Periods come
				// in daily, weekly, once order, so a daily event's name takes precedence.
				if (!dict.ContainsKey(g.cn)) dict.Add(g.cn, status.event_name);
			}
		}
		return (dict);
	}
	/// <summary>
	/// ショップ一覧
	/// </summary>
	/// <param name="now"></param>
	/// <returns></returns>
	public List<int> GetEnableEventShop(DateTime now) {
		var list = new List<int>();
		if (data == null || data.integration == null) return (list);
		var period = GetEnableEventPeriod(now);
		foreach (var p in period) {
			var status = FindStatus(p.event_cn);
			if (status == null || status.shop == null) continue;
			foreach (var g in status.shop) {
				list.Add(g.cn);
			}
		}
		// Same walk as GetEnableEventShopStatus but returns only the cns, with repeats removed.
		return (list.Distinct().ToList());
	}
	/// <summary>
	/// 表示できない期間限定ショップ一覧
	/// </summary>
	/// <param name="now"></param>
	/// <returns></returns>
	public List<int> GetDisableEventShop(DateTime now) {
		var list = new List<int>();
		if (data == null || data.integration == null) return (list);
		var peroid_enable = GetEnableEventPeriod(now);
		foreach (var p in data.integration.list) {
			if (p.shop == null) continue;
			if (peroid_enable.Any(x => x.event_cn == p.event_cn)) continue;
			foreach (var g in p.shop) {
				list.Add(g.cn);
			}
		}
		return (list);
	}
	/// <summary>
	/// エリア一覧
	/// </summary>
	/// <param name="now"></param>
	/// <param name="areaCn">エリアcn</param>
	/// <returns></returns>
	public EventStatus GetAreaEventStatus(DateTime now, int areaCn) {
		// Among running events that list areaCn, returns the status whose period closes soonest,
		// or null if none match.
		EventPeriod p1 = null;
		EventStatus p2 = null;
		var list = GetEnableEventPeriod(now);
		foreach (var p in list) {
			var status = FindStatus(p.event_cn);
			if (status == null || status.area == null) continue;
			var area = status.area.Any(x => x.cn == areaCn);
			if (!area) continue;
			// The comparison keeps the earliest close. For closes at 20:00 and 18:00 the 18:00
			// event wins, and a tie keeps the period seen first.
			if (p1 == null || p1.close_date > p.close_date) {
				p1 = p;
				p2 = status;
			}
		}
		return (p2);
	}
	/// <summary>
	/// エリア一覧
	/// </summary>
	/// <param name="now"></param>
	/// <returns></returns>
	public List<int> GetEnableEventArea(DateTime now) {
		var list = new List<int>();
		if (data == null || data.integration == null) return (list);
		var period = GetEnableEventPeriod(now);
		foreach (var p in period) {
			var status = FindStatus(p.event_cn);
			if (status == null || status.area == null) continue;
			foreach (var g in status.area) {
				list.Add(g.cn);
			}
		}
		return (list.Distinct().ToList());
	}
	/// <summary>
	/// エリア表示できないもの
	/// </summary>
	/// <param name="now"></param>
	/// <returns></returns>
	public List<int> GetDisableEventArea(DateTime now) {
		var list = new List<int>();
		if (data == null || data.integration == null) return (list);
		var peroid_enable = GetEnableEventPeriod(now);
		foreach (var p in data.integration.list) {
			if (p.area == null) continue;
			if (peroid_enable.Any(x => x.event_cn == p.event_cn)) continue;
			foreach (var g in p.area) {
				list.Add(g.cn);
			}
		}
		return (list);
	}
	/// <summary>
	/// 期限情報
	/// </summary>
	/// <param name="now"></param>
	/// <returns></returns>
	public Dictionary<EventStatus, DateTime> GetEnableEventStatus(DateTime now) {
		// Keyed by the EventStatus reference. An event running through several schedules at once
		// keeps the latest close_date among them.
		var dict = new Dictionary<EventStatus, DateTime>();
		if (data == null || data.integration == null) return (dict);
		var list = GetEnableEventPeriod(now);
		foreach (var p in list) {
			// イベント情報を取得
			var status = FindStatus(p.event_cn);
			if (status == null) continue;
			// 登壇期間以上
			if (!dict.ContainsKey(status) || dict[status] < p.close_date) {
				dict[status] = p.close_date;
			}
		}
		return (dict);
	}
	/// <summary>
	/// 対象イベント期間
	/// </summary>
	/// <param name="now"></param>
	/// <returns></returns>
	EventPeriod[] GetEnableEventPeriod(DateTime now) {
		// Results come in daily, then weekly, then once order, and first-match callers such as
		// GetEnableEventShopStatus depend on that order.
		var list = new List<EventPeriod>();
		if (data == null || data.integration == null) return (list.ToArray());
		// 毎日
		foreach (var p in data.integration.daily) {
			// Both times are placed on now's calendar day and the window is half-open: with open
			// 09:00 and close 12:00, times from 09:00 up to just before 12:00 match.
			var open = (p.open_time != null) ? (now.Date + TimeSpan.Parse(p.open_time)) : now.Date;
			var close = (p.close_time != null) ? (now.Date + TimeSpan.Parse(p.close_time)) : (now.Date + new TimeSpan(1, 0, 0, 0));
			if ((open <= now) && (now < close)) {
				var info = new EventPeriod();
				info.event_cn = p.event_cn;
				info.open_date = open;
				info.close_date = close;
				info.date_type = EDateType.eDAILY;
				list.Add(info);
			}
		}
		// 毎週
		foreach (var p in data.integration.weekly) {
			// DayOfWeek counts Sunday as 0 through Saturday as 6. The expression (d+6)%7+1 turns
			// Sunday into (0+6)%7+1=7 and Wednesday into (3+6)%7+1=3, matching open_weekday.
			if (p.open_weekday != ((int)now.DayOfWeek + 6) % 7 + 1) continue;
			var open = (p.open_time != null) ? (now.Date + TimeSpan.Parse(p.open_time)) : now.Date;
			var close = (p.close_time != null) ? (now.Date + TimeSpan.Parse(p.close_time)) : (now.Date + new TimeSpan(1, 0, 0, 0));
			if ((open <= now) && (now < close)) {
				var info = new EventPeriod();
				info.event_cn = p.event_cn;
				info.open_date = open;
				info.close_date = close;
				info.date_type = EDateType.eWEEKLY;
				list.Add(info);
			}
		}
		// 期間
		foreach (var p in data.integration.once) {
			// Missing bounds stay at MinValue or MaxValue, so the same open <= now < close test
			// works for open-ended events.
			var open = DateTime.MinValue;
			if (p.open_date != null) {
				open = DateTime.Parse(p.open_date);
			}
			var close = DateTime.MaxValue;
			if (p.close_date != null) {
				close = DateTime.Parse(p.close_date);
			}
			if ((open <= now) && (now < close)) {
				var info = new EventPeriod();
				info.event_cn = p.event_cn;
				info.open_date = open;
				info.close_date = close;
				info.date_type = EDateType.eONCE;
				list.Add(info);
			}
		}
		return (list.ToArray());
	}
}
