/*
 * Pairs an AI goal with a desirability score and an int array named hold, and orders instances so
 * that sorting puts the most desirable first.
 */
using System;

public class GoalDesirabilityWithHold : IComparable<GoalDesirabilityWithHold> {

  public AIGoal goal;
  public float desirability;
  public int[] hold;

  public GoalDesirabilityWithHold() {
    this.goal = AIGoal.UNDEFINED;
    this.desirability = 0.0f;
    this.hold = new int[] { };
  }

  public GoalDesirabilityWithHold(AIGoal goal, float desirability, int[] hold) {
    this.goal = goal;
    this.desirability = desirability;
    this.hold = hold;
  }

  /// <summary>
  /// Negating the float comparison reverses the order, so 0.8 sorts before 0.3.
  /// </summary>
  public int CompareTo(GoalDesirabilityWithHold o) {
    return -1 * this.desirability.CompareTo(o.desirability);
  }

}
