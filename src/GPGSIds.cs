/// <summary>
/// Holds twenty string constants under one static class, which cannot be instantiated, so callers
/// read them as GPGSIds.name. Nineteen of the names start with achievement_ and one starts with
/// leaderboard_. Because each member is const, its value is copied into every place that uses it
/// when that code is compiled. Code in another assembly therefore keeps the old value until that
/// assembly is rebuilt. No value has to be unique, since nothing in the class checks for
/// duplicates.
/// </summary>
public static class GPGSIds
{
	public const string achievement_gold_rush = "YOUR_ACHIEVEMENT_GOLD_RUSH_ID";
	public const string leaderboard_sausage_run = "YOUR_LEADERBOARD_SAUSAGE_RUN_ID";
	public const string achievement_return_on_investment = "YOUR_ACHIEVEMENT_RETURN_ON_INVESTMENT_ID";
	public const string achievement_die_hard = "YOUR_ACHIEVEMENT_DIE_HARD_ID";
	public const string achievement_shopper = "YOUR_ACHIEVEMENT_SHOPPER_ID";
	public const string achievement_the_walking_dead = "YOUR_ACHIEVEMENT_THE_WALKING_DEAD_ID";
	public const string achievement_long_distance = "YOUR_ACHIEVEMENT_LONG_DISTANCE_ID";
	public const string achievement_berserker = "YOUR_ACHIEVEMENT_BERSERKER_ID";
	public const string achievement_marathon = "YOUR_ACHIEVEMENT_MARATHON_ID";
	public const string achievement_overachiever = "YOUR_ACHIEVEMENT_OVERACHIEVER_ID";
	public const string achievement_hoarder = "YOUR_ACHIEVEMENT_HOARDER_ID";
	public const string achievement_barbecue = "YOUR_ACHIEVEMENT_BARBECUE_ID";
	public const string achievement_collector = "YOUR_ACHIEVEMENT_COLLECTOR_ID";
	public const string achievement_short_run = "YOUR_ACHIEVEMENT_SHORT_RUN_ID";
	public const string achievement_sausage_party = "YOUR_ACHIEVEMENT_SAUSAGE_PARTY_ID";
	public const string achievement_jog = "YOUR_ACHIEVEMENT_JOG_ID";
	public const string achievement_quick_run = "YOUR_ACHIEVEMENT_QUICK_RUN_ID";
	public const string achievement_cardio = "YOUR_ACHIEVEMENT_CARDIO_ID";
	public const string achievement_extra_mile = "YOUR_ACHIEVEMENT_EXTRA_MILE_ID";
	public const string achievement_survivor = "YOUR_ACHIEVEMENT_SURVIVOR_ID";
}
