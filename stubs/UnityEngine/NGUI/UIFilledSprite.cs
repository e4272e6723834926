// Stand-in for the NGUI toolkit: UIFilledSprite, a sprite drawn partly by fillAmount (kept by UISprite).
public class UIFilledSprite : UISprite
{
}
