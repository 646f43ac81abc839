/// <summary>
/// Fourteen implicitly numbered states with Idle as 0, so reordering members changes their values.
/// </summary>
enum CharacterState {
  Idle,
  Attack1,
  Attack2,
  Hit,
  FallDown,
  IdleEating,
  Getup1,
  Die,
  Getup2,
  Climb,
  IdleBreak,
  Walk1,
  Walk2,
  Dead,
}
