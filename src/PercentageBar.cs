using UnityEngine;
using UnityEngine.UI;

public class PercentageBar : MonoBehaviour {

	
	#region "Inspector Settings"
	
	public CircleSkill leftCircle;
	public CircleSkill rightCircle;
	
	public RectTransform leftBar;
	public RectTransform rightBar;
	   
	#endregion
	
	
	#region "Members"
	
	public float fullBar;
	
	#endregion
    
	
	void Awake()
	{
		// Takes the left bar's starting width as the full width, so this must run before any
		// SetBar call resizes that bar.
		fullBar = leftBar.sizeDelta.x;    
	}

	public void SetBar( int leftValue, int rightValue, string leftColor, string rightColor, CircleSkill.SkillCircleType bartype )
	{
		
		// NONE skips the circles, and they keep whatever they showed before.
		if ( bartype != CircleSkill.SkillCircleType.NONE )
		{
            
			leftCircle.SetupSkillCircle( (int)bartype, leftValue, false, SkillCircleConfig.SkillCircleType.PLAYER, 0 );
			rightCircle.SetupSkillCircle( (int)bartype, rightValue, false, SkillCircleConfig.SkillCircleType.PLAYER, 0 );
		}
		
		leftBar.GetComponent<Image>().color = UtilityFunctions.HexToColor( leftColor );
		rightBar.GetComponent<Image>().color = UtilityFunctions.HexToColor( rightColor );
        
		// With values 30 and 10, sum is 40 and left is 0.75, so the bars get 0.75 and 0.25 of the
		// full width. When both are 0 the float division gives NaN, so that case is given equal
		// halves below.
		float sum = leftValue + rightValue;
		float left = leftValue/sum;

		if ( leftValue == 0 && rightValue == 0 )
		{
			leftBar.SetSizeWithCurrentAnchors( RectTransform.Axis.Horizontal, fullBar/2 );
            rightBar.SetSizeWithCurrentAnchors( RectTransform.Axis.Horizontal, fullBar/2 );
		}
		else
		{
			leftBar.SetSizeWithCurrentAnchors( RectTransform.Axis.Horizontal, fullBar * left ); 
    		rightBar.SetSizeWithCurrentAnchors( RectTransform.Axis.Horizontal, fullBar - (fullBar * left) ); 
		}

		
	}

}
