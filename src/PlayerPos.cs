/// <summary>intro comes first: Gamecontroller compares playerPos with 0.</summary>
public enum PlayerPos { intro, isLeft, isRight, flyLeft, flyRight }
