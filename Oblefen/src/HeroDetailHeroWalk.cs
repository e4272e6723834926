/*
 * Animates a small hero sprite wandering in a detail window as a frame-by-frame state machine in
 * Update, where each SET_* state runs one setup frame and then hands over to its looping state.
 * Starting in OPEN, the default enum value, THINK picks walking or idling at random after each
 * action. SetBackType sends the hero back to x = 320 before it settles in CLOSE. Animation
 * prefixes are built from m_HeroGroupData.uSDPicID, and without group data the current animation
 * is kept.
 */
using UnityEngine;
using TELRELIN.GameData;

public class HeroDetailHeroWalk : MonoBehaviour
{				
	public enum ActType
	{
		OPEN,
		
		SET_IDLE,
		IDLE,
		
		SET_WALK,
		WALK,
		
		SET_BACK,
		BACK,
		
		SET_CLOSE,
		CLOSE,
		
		THINK,
	}

	public GameObject			m_Hero;
	public UISprite				m_HeroSprite;
	public UISpriteAnimation	m_HeroSpriteAnim;	
	
	public float		m_fWalkStartTime;
	public float		m_fWalkTime;
	
	public float		m_fIdleStartTime;
	public float		m_fIdleTime;
	
	public Vector3		m_StartPos;
	
	public _HEROGROUPDATA_ m_HeroGroupData;	 
	
	private ActType				m_type;
	
	/// <summary>
	/// Walking speed in local units per second along x.
	/// </summary>
	Vector3						m_PxPS = new Vector3(100, 0, 0);
		
	bool 						bFaceLeft = true;

	void Update()
	{
		switch(m_type)
		{
			case ActType.OPEN:
				
				m_Hero.transform.localScale = new Vector3(1.0f, 1f, 1f);
				bFaceLeft = true;
				
				m_type = ActType.THINK;
				break;
				
			case ActType.THINK:
				// The integer range excludes its upper bound, so this is a 50/50 choice between 0
				// and 1.
				if( UnityEngine.Random.Range( 0, 2 ) == 0 )
				{
					m_type = ActType.SET_WALK;
				}
				else
				{
					m_type = ActType.SET_IDLE;
				}
				
				break;
			
			case ActType.SET_WALK:
				m_type = ActType.WALK;
				m_fWalkStartTime = Time.time;
				m_fWalkTime = UnityEngine.Random.Range(1f, 5f);
				m_StartPos = m_Hero.transform.localPosition;
				
				if(m_HeroGroupData != null)
				{
					m_HeroSpriteAnim.namePrefix = m_HeroGroupData.uSDPicID + "r-0";
				}	
				break;
			
			case ActType.WALK:
				// Progress from 0 to 1 over the walk. Distance is this rate times the duration, so
				// the hero moves 100 units for each second elapsed.
				float fWalkRate = (Time.time - m_fWalkStartTime) / m_fWalkTime;
					
				if(fWalkRate >= 1)
				{
					fWalkRate = 1;
					m_type = ActType.THINK;
				}
					
				if(bFaceLeft)//向左
				{
					// Past x = -320 the position is mirrored about that edge. For example, start
					// -300 after 0.5 seconds gives a raw x of -350, which is placed at -640 + 350
					// = -290 with the sprite flipped. The facing only toggles if the walk ends
					// while beyond the edge.
					if(Mathf.Abs(m_StartPos.x - m_PxPS.x * fWalkRate * m_fWalkTime) <= 320)
					{
						m_Hero.transform.localPosition = m_StartPos - m_PxPS * fWalkRate * m_fWalkTime;
					}
					else
					{
						m_Hero.transform.localPosition = new Vector3(-640 - (m_StartPos.x - m_PxPS.x * fWalkRate * m_fWalkTime), m_StartPos.y, m_StartPos.z);
						
						m_Hero.transform.localScale = new Vector3(bFaceLeft ? -1: 1, 1f, 1f);
						
						if(m_type == ActType.THINK)
						{
							bFaceLeft = !bFaceLeft;
						}
					}
				}
				else
				{
					if(Mathf.Abs(m_StartPos.x + m_PxPS.x * fWalkRate * m_fWalkTime) <= 320)
					{
						m_Hero.transform.localPosition = m_StartPos + m_PxPS * fWalkRate * m_fWalkTime;
					}
					else
					{
						// Mirror of the left case about x = 320; for example, a raw x of 350 is
						// placed at 290.
						m_Hero.transform.localPosition = new Vector3(640 - (m_StartPos.x + m_PxPS.x * fWalkRate * m_fWalkTime), m_StartPos.y, m_StartPos.z);
						
						m_Hero.transform.localScale = new Vector3(bFaceLeft ? -1: 1, 1f, 1f);
						
						if(m_type == ActType.THINK)
						{
							bFaceLeft = !bFaceLeft;
						}
					}
				}
				break;
			
			case ActType.SET_IDLE:
				m_type = ActType.IDLE;
				m_fIdleStartTime = Time.time;
				m_fIdleTime = UnityEngine.Random.Range(1f, 2.5f);
					
				if(m_HeroGroupData != null)
				{
					m_HeroSpriteAnim.namePrefix = m_HeroGroupData.uSDPicID + "w-0";
				}
					
				break;
			
			case ActType.IDLE:
					
				// Waits out the random 1 to 2.5 second idle before choosing again.
				if(m_fIdleStartTime + m_fIdleTime <= Time.time)
				{
					m_type = ActType.THINK;
				}
				break;
				
			case ActType.SET_BACK:
		
				m_type = ActType.BACK;
				m_fWalkStartTime = Time.time;
				// A fixed half-second return that uses the "h-0" animation and a flipped scale.
				m_fWalkTime = 0.5f;				
				m_StartPos = m_Hero.transform.localPosition;
				
				if(m_HeroGroupData != null) {

					m_HeroSpriteAnim.namePrefix = m_HeroGroupData.uSDPicID + "h-0";
				}

				m_HeroSprite.MakePixelPerfect();
				
				m_Hero.transform.localScale = new Vector3(-1f, 1f, 1f);
				break;
			
			case ActType.BACK:
					float fBackRate = (Time.time - m_fWalkStartTime) / m_fWalkTime;
					
					if(fBackRate >= 1)
					{
						fBackRate = 1;
						
						m_type = ActType.SET_CLOSE;
					}
					
					// Linear move from the position where the return began to x = 320, ending in
					// SET_CLOSE.
					m_Hero.transform.localPosition = Vector3.Lerp(m_StartPos, new Vector3(320, 0, 0), fBackRate);
				break;

			case ActType.SET_CLOSE:
				
					// Restores the normal facing and the "w-0" animation, then parks in CLOSE,
					// which does nothing until SetOpen restarts the cycle.
					m_Hero.transform.localScale = new Vector3(1f, 1f, 1f);
					bFaceLeft = true;
				
					if(m_HeroGroupData != null)
					{
						m_HeroSpriteAnim.namePrefix = m_HeroGroupData.uSDPicID + "w-0";
					}
				
					m_HeroSprite.MakePixelPerfect();
				
					m_type = ActType.CLOSE;
					break;
			
			case ActType.CLOSE:
				
				break;
		}
	}
	
	public void SetBackType()
	{
		m_type = ActType.SET_BACK;	
	}
	
	public void SetOpen()
	{
		m_type = ActType.OPEN;	
	}		
	
	public void SetClose()
	{
		m_type = ActType.SET_CLOSE;	
	}
}
