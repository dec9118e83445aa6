/// <summary>
/// How a slot is steered: named Rewired maps, or BotControlled, which gets BotInputController.
/// </summary>
public enum InputType { ArrowLayout, ADLayout, ZXLayout, MouseLayout, LeftJoyLayout, RightJoyLayout, BotControlled }
