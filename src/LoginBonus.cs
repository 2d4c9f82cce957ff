/*
 * Login bonus data as a tree of plain values. The root holds the player's status (counts, collect
 * value, last and next dates) and a monthly calendar. The calendar holds numbered daily entries,
 * each with icon and perform data, plus one extra reward and a completion reward with its count.
 */
using System.Collections.Generic;


public class LoginBonusStat {
	public LoginBonusStat() {

	}


	public int count { set; get; }
	public int complete_count { set; get; }
	public int collect { set; get; }
	public string last_date { set; get; }
	public string next_date { set; get; }
};

public class LoginBonusNormal {
	public LoginBonusNormal() {

	}


	public int no { set; get; }
	public LoginBonusIcon icon { set; get; }
	public LoginBonusPerform perform { set; get; }
};

public class LoginBonusIcon {
	public LoginBonusIcon() {

	}


	public int closed { set; get; }
	public int opend { set; get; }
	public string caption { set; get; }
};

public class LoginBonusPerform {
	public LoginBonusPerform() {

	}


	public int action { set; get; }
	public int icon { set; get; }
};

public class LoginBonusEx {
	public LoginBonusEx() {

	}


	public int icon { set; get; }
	public string caption { set; get; }
};

public class LoginBonusComplete {	
	public LoginBonusComplete() {

	}


	public int count { set; get; }
	public int icon { set; get; }
	public string caption { set; get; }
};

/// <summary>
/// One month of the calendar. The normal list holds each numbered daily entry, while extra and
/// complete each hold a single entry.
/// </summary>
public class LoginBonusMonthly {
	public LoginBonusMonthly() {

	}


	public long month { set; get; }
	public List<LoginBonusNormal> normal { set; get; }
	public LoginBonusEx extra { set; get; }
	public LoginBonusComplete complete { set; get; }
};

/// <summary>
/// Root of the login bonus data, pairing the player's progress with that month's calendar.
/// </summary>
public class LoginBonus {
	public LoginBonus() {

	}


	public LoginBonusStat status { set; get; }
	public LoginBonusMonthly monthly { set; get; }
};
