/// <summary>
/// The agent's ranks, saved as their numbers in "agent_rank"; promotions set 2 to 6.
/// </summary>
public enum AgentRanks {
	Wannabe = 1,
	Rookie = 2,
	Professional = 3,
	Investigator = 4,
	Ace_Detective = 5,
	Legend = 6
}
