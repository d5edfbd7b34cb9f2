using UnityEngine;

/// <summary>
/// This interface will provide access to the basic functions of the animator.
/// </summary>
public interface IThirdPersonAnimationController
{
  /// <summary>
  /// Setup all animation parameters
  /// </summary>
  bool TPA_Initialize(bool canJump);
  /// <summary>
  /// Set the player state to Idle
  /// </summary>
  void TPA_Idle();
  /// <summary>
  /// Set the player state to Walk (move forward)
  /// </summary>
  /// <param name="i_speed">specifies the animation speed</param>
  void TPA_Walk(float i_speed);
  /// <summary>
  /// Set the player state to Trot (move forward, with higher speed)
  /// </summary>
  /// <param name="i_speed">specifies the animation speed</param>
  void TPA_Trot(float i_speed);
  /// <summary>
  /// Set the player state to Run (move forward, with higher speed)
  /// </summary>
  /// <param name="i_speed">specifies the animation speed</param>
  void TPA_Run(float i_speed);
  /// <summary>
  /// Set the player state to Jump
  /// </summary>
  /// <param name="i_speed">specifies the animation speed for the upward motion</param>
  void TPA_Jump(float i_speed);
  /// <summary>
  /// Set the player state to Fall
  /// </summary>
  /// <param name="i_speed">specifies the animation speed for the falling motion</param>
  void TPA_Fall(float i_speed);
  /// <summary>
  /// Set the player state to Land
  /// </summary>
  void TPA_Land();
}
