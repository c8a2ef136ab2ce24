/*
 * Declares shared enums for movement states, jump phases, action statuses and play modes; values
 * only, no behaviour.
 */
using UnityEngine;


public enum States {Run, Jump, Slide, Dash, Climb, Fall, Crouch};
public enum JStatus {None, Rising, Air, Falling};
public enum AStatus {Idle, Jumping, Sliding, Dashing, LongJumping, HighJumping, Climbing, Digging};

public enum PlayType {TutorialVideo, TutorialRun, Normal, Bonus, Menu};
