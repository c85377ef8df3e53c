/// <summary>
/// Five popups with no code of their own. Each one loads the prefab named after its class.
/// </summary>
public class Panel_Teaching_Gesture : UIGamePopup
{
}

public class Panel_Teaching_1024or2048 : UIGamePopup
{
}

public class Panel_Teaching_Exchange : UIGamePopup
{
}

public class Panel_Teaching_Delete : UIGamePopup
{
}

public class Panel_Teaching_DrawCard : UIGamePopup
{
}
