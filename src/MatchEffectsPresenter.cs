/*
 * Shows short overlays for match events (goals, penalties, cards, injuries, substitutions, tactics
 * changes, whistles). Each effect slides UI holders and spawned player cards in from the screen
 * edges or the centre, then slides them out again. ShowMatchEffect resets the holders, records the
 * total duration and sends the event to a per-event method. That method sets a sprite or spawns
 * prefabs, then calls StartEffect. StartEffect tweens everything in, runs a sound callback once
 * the in-animation is done, and schedules EndEffect; EndEffect reverses the same motion chosen by
 * activeEffectType. The spawned card anchors, effectIsEnding and totalAnimationLength are shared
 * across these calls, so a new effect overwrites the previous one's state.
 */
using Privelia;
using System;
using UnityEngine;
using UnityEngine.UI;
using static MatchController;

public class MatchEffectsPresenter : MonoBehaviour
{
	/// <summary>
	/// Side a spawned player card belongs to: LEFT cards are parked at x -14, RIGHT cards at x 14,
	/// both at y -3.35, before they slide in.
	/// </summary>
	public enum Alignment
	{
		LEFT,
		RIGHT
	}

	/// <summary>
	/// SIDES moves the left and right holders plus any spawned cards; CENTER moves only the centre
	/// holder. The value is kept in activeEffectType so EndEffect and EndEffectInstant undo the
	/// same motion.
	/// </summary>
	private enum AnimationType
	{
		SIDES,
		CENTER
	}

	public GameObject leftHolder;

	public GameObject centerHolder;

	public GameObject rightHolder;

	public CanvasGroup effectPanelCanvasGroup;

	public Image leftImageComponent;

	public Image centerImageComponent;

	public Image rightImageComponent;

	/// <summary>
	/// These hold each card's cardAnchor, not the spawned root. Destruction always goes through the
	/// anchor's parent object.
	/// </summary>
	private GameObject spawnedAnimatedPlayerCardLeft;

	private GameObject spawnedAnimatedPlayerCardRight;

	[Header("Effects")]
	public Sprite spriteGoal;

	public Sprite spritePenaltyGiven;

	public Sprite spritePenaltyMiss;

	public Sprite spriteInjury;

	public Sprite spriteTactics;

	public Sprite spriteCardYellow;

	public Sprite spriteCardYellowRed;

	public Sprite spriteCardRed;

	public GameObject animatedWhistle;

	public GameObject subArrowDown;

	public GameObject subArrowUp;

	public MatchEffectAnimatedPlayerCard animatedPlayerCard;

	[Header("Animations")]
	public float animationInTime = 0.25f;

	public float animationOutTime = 0.25f;

	private float totalAnimationLength;

	public LeanTweenType animationInEaseType;

	public LeanTweenType animationOutEaseType;

	/// <summary>
	/// When set, this runs after the out-animation instead of the built-in card cleanup, so the
	/// handler takes over removing the spawned cards.
	/// </summary>
	public Action onEffectEnd;

	/// <summary>
	/// Stops EndEffect from running twice for one effect; StartEffect clears it.
	/// </summary>
	private bool effectIsEnding;

	private AnimationType activeEffectType;

	private MatchPlayer dummy;

	/// <summary>
	/// Cards are instantiated without a parent, so they would outlive this component unless they
	/// are removed here.
	/// </summary>
	private void OnDestroy()
	{
		DestroyAnimatedPlayerCards();
	}

	/// <summary>
	/// When matchHasEnded is true, only REFBLOW and HALFTIME still play. Every other event stops
	/// after PrepareHolders: the panel stays hidden, StartEffect never runs, and no EndEffect or
	/// onEffectEnd follows. Enum values not listed in the switch behave the same way.
	/// </summary>
	public void ShowMatchEffect(MatchEffect effect, float timeDurationInSeconds = 4f, MatchPlayer p1 = null, MatchPlayer p2 = null, bool matchHasEnded = false)
	{
		PrepareHolders();
		totalAnimationLength = timeDurationInSeconds;
		switch (effect)
		{
		case MatchEffect.GOAL:
			if (!matchHasEnded)
			{
				ShowGoalEffect(p1);
			}
			break;
		case MatchEffect.PENALTYGIVEN:
			if (!matchHasEnded)
			{
				ShowPenaltyGivenEffect();
			}
			break;
		case MatchEffect.PENALTYMISS:
			if (!matchHasEnded)
			{
				ShowPenaltyMissEffect(p1);
			}
			break;
		case MatchEffect.INJURY:
			if (!matchHasEnded)
			{
				ShowInjuryEffect(p1);
			}
			break;
		case MatchEffect.YELLOW:
			if (!matchHasEnded)
			{
				ShowYellowCardEffect(p1);
			}
			break;
		case MatchEffect.RED:
			if (!matchHasEnded)
			{
				ShowRedCardEffect(p1);
			}
			break;
		case MatchEffect.YELLOWRED:
			if (!matchHasEnded)
			{
				ShowYellowRedCardEffect(p1);
			}
			break;
		case MatchEffect.REFBLOW:
			ShowWhistleEffect(effect);
			break;
		case MatchEffect.SUBSTITUTION:
			if (!matchHasEnded)
			{
				ShowSubCardEffect(p1, p2);
			}
			break;
		case MatchEffect.TACTICSCHANGE:
			if (!matchHasEnded)
			{
				ShowChangeTacticsEffect();
			}
			break;
		case MatchEffect.HALFTIME:
			ShowWhistleEffect(effect);
			break;
		}
	}

	/// <summary>
	/// The goal icon goes on the left image, and the scorer's card enters from the right.
	/// </summary>
	private void ShowGoalEffect(MatchPlayer rightPlayer)
	{
		SetSprite(leftImageComponent, spriteGoal);
		InstantiateAnimatedPlayerCard(rightPlayer, Alignment.RIGHT, MatchEffectAnimatedPlayerCard.PlayerAnimation.GOAL);
		StartEffect(AnimationType.SIDES, delegate
		{
			SoundManager.Instance.soundConfig.matchGoalCheering.Play();
		});
	}

	private void ShowPenaltyGivenEffect()
	{
		SetSprite(leftImageComponent, spritePenaltyGiven);
		// The whistle prefab is parented to the right holder, so it slides in with that holder. It
		// is not tracked in the card fields.
		InstantiateEffect(animatedWhistle, rightHolder.transform);
		StartEffect(AnimationType.SIDES, delegate
		{
			SoundManager.Instance.soundConfig.matchPenaltyGiven.Play();
			SoundManager.Instance.soundConfig.matchHalfTimeWhistle.Play();
		});
	}

	private void ShowPenaltyMissEffect(MatchPlayer rightPlayer)
	{
		SetSprite(leftImageComponent, spritePenaltyMiss);
		InstantiateAnimatedPlayerCard(rightPlayer, Alignment.RIGHT, MatchEffectAnimatedPlayerCard.PlayerAnimation.PENALTY_MISS);
		StartEffect(AnimationType.SIDES, delegate
		{
			SoundManager.Instance.soundConfig.matchPenaltyMiss.Play();
		});
	}

	private void ShowInjuryEffect(MatchPlayer rightPlayer)
	{
		SetSprite(leftImageComponent, spriteInjury);
		InstantiateAnimatedPlayerCard(rightPlayer, Alignment.RIGHT, MatchEffectAnimatedPlayerCard.PlayerAnimation.NO_ANIMATION);
		StartEffect(AnimationType.SIDES, delegate
		{
			SoundManager.Instance.soundConfig.matchSubstitutionsClappingForInjuries.Play();
			// The announcer plays 3 s after the clapping, which itself starts when the
			// in-animation ends.
			LeanTween.delayedCall(3f, (Action)delegate
			{
				SoundManager.Instance.soundConfig.matchStadiumAnnouncer.Play();
			});
		});
	}

	private void ShowYellowCardEffect(MatchPlayer rightPlayer)
	{
		SetSprite(leftImageComponent, spriteCardYellow);
		InstantiateAnimatedPlayerCard(rightPlayer, Alignment.RIGHT, MatchEffectAnimatedPlayerCard.PlayerAnimation.YELLOW_CARD);
		StartEffect(AnimationType.SIDES, delegate
		{
			SoundManager.Instance.soundConfig.matchBooing.Play();
		});
	}

	private void ShowRedCardEffect(MatchPlayer rightPlayer)
	{
		SetSprite(leftImageComponent, spriteCardRed);
		InstantiateAnimatedPlayerCard(rightPlayer, Alignment.RIGHT, MatchEffectAnimatedPlayerCard.PlayerAnimation.RED_CARD);
		StartEffect(AnimationType.SIDES, delegate
		{
			SoundManager.Instance.soundConfig.matchBooing.Play();
		});
	}

	private void ShowYellowRedCardEffect(MatchPlayer rightPlayer)
	{
		SetSprite(leftImageComponent, spriteCardYellowRed);
		// This uses the same RED_CARD player animation as a straight red and differs only in the
		// left sprite.
		InstantiateAnimatedPlayerCard(rightPlayer, Alignment.RIGHT, MatchEffectAnimatedPlayerCard.PlayerAnimation.RED_CARD);
		StartEffect(AnimationType.SIDES, delegate
		{
			SoundManager.Instance.soundConfig.matchBooing.Play();
		});
	}

	/// <summary>
	/// Both cards are cleared first, then spawned through the out overload, which does not clear.
	/// This lets the outgoing card (left) and incoming card (right) exist together.
	/// </summary>
	private void ShowSubCardEffect(MatchPlayer leftPlayer, MatchPlayer rightPlayer)
	{
		DestroyAnimatedPlayerCards();
		InstantiateAnimatedPlayerCard(leftPlayer, Alignment.LEFT, MatchEffectAnimatedPlayerCard.PlayerAnimation.NO_ANIMATION, out MatchEffectAnimatedPlayerCard outgoingCard);
		InstantiateAnimatedPlayerCard(rightPlayer, Alignment.RIGHT, MatchEffectAnimatedPlayerCard.PlayerAnimation.NO_ANIMATION, out MatchEffectAnimatedPlayerCard incomingCard);
		// Both cards start at half scale. Later the outgoing card shrinks to 0.4 and the incoming
		// one grows to 0.6.
		outgoingCard.cardAnchor.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		incomingCard.cardAnchor.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		InstantiateEffect(subArrowDown, leftHolder.transform, out GameObject arrowDown);
		InstantiateEffect(subArrowUp, rightHolder.transform, out GameObject arrowUp);
		// The arrows start offset (down arrow at y 40, up arrow at y -40) and are tweened 60 units
		// toward each other's start: 40 to -20 and -40 to 20.
		arrowDown.transform.localPosition = new Vector3(20f, 40f, 0f);
		arrowUp.transform.localPosition = new Vector3(-20f, -40f, 0f);
		// The arrow prefabs need a CanvasGroup, because the alpha writes and fades below use it.
		CanvasGroup arrowDownGroup = arrowDown.GetComponent<CanvasGroup>();
		CanvasGroup arrowUpGroup = arrowUp.GetComponent<CanvasGroup>();
		arrowDownGroup.alpha = 0f;
		arrowUpGroup.alpha = 0f;
		StartEffect(AnimationType.SIDES, delegate
		{
			SoundManager.Instance.soundConfig.matchSubstitutionsClappingForInjuries.Play();
			LeanTween.delayedCall(3f, (Action)delegate
			{
				SoundManager.Instance.soundConfig.matchStadiumAnnouncer.Play();
			});
			// Starting 0.25 s after the in-animation, the swap runs over 1.5 s: the outgoing card
			// dims to 0.3 alpha, both cards shift 0.35 right, and the arrows fade in over 0.2 s.
			LeanTween.delayedCall(0.25f, (Action)delegate
			{
				// Unity's bool conversion is false once this component has been destroyed, so
				// delayed tweens do not touch a torn-down presenter.
				if ((bool)this)
				{
					LeanTween.scale(outgoingCard.cardAnchor, new Vector3(0.4f, 0.4f, 0.4f), 1.5f).setEase(LeanTweenType.easeOutQuint);
					LeanTween.moveLocalX(outgoingCard.cardAnchor, outgoingCard.cardAnchor.transform.localPosition.x + 0.35f, 1.5f).setEase(LeanTweenType.easeOutQuint);
					LeanTween.scale(incomingCard.cardAnchor, new Vector3(0.6f, 0.6f, 0.6f), 1.5f).setEase(LeanTweenType.easeOutQuint);
					LeanTween.moveLocalX(incomingCard.cardAnchor, incomingCard.cardAnchor.transform.localPosition.x + 0.35f, 1.5f).setEase(LeanTweenType.easeOutQuint);
					LeanTween.alphaCanvas(outgoingCard.canvasGroup, 0.3f, 1.5f).setEase(LeanTweenType.easeOutQuint);
					LeanTween.alphaCanvas(arrowDownGroup, 1f, 0.2f);
					LeanTween.alphaCanvas(arrowUpGroup, 1f, 0.2f);
					LeanTween.moveLocalY(arrowDown, -20f, 1.5f).setEase(LeanTweenType.easeOutQuint);
					LeanTween.moveLocalY(arrowUp, 20f, 1.5f).setEase(LeanTweenType.easeOutQuint);
				}
			});
		});
	}

	private void ShowChangeTacticsEffect()
	{
		SetSprite(centerImageComponent, spriteTactics);
		// A tactics change has no sound, so the in-complete callback does nothing.
		StartEffect(AnimationType.CENTER, delegate
		{
		});
	}

	private void ShowWhistleEffect(MatchEffect effect, bool _matchEnded = false)
	{
		InstantiateEffect(animatedWhistle, centerHolder.transform);
		StartEffect(AnimationType.CENTER, delegate
		{
			// Any effect other than HALFTIME, in practice REFBLOW, gets the full-time whistle.
			if (effect == MatchEffect.HALFTIME)
			{
				SoundManager.Instance.soundConfig.matchHalfTimeWhistle.Play();
			}
			else
			{
				SoundManager.Instance.soundConfig.matchFullTimeWhistle.Play();
			}
		});
	}

	/// <summary>
	/// Parks the left and centre holders at x -650 and the right holder at x 650, keeps their y,
	/// and hides the panel. StartEffect tweens from these positions, so this must run before it.
	/// The centre holder enters from the left here but leaves to x 650 on the right in EndEffect.
	/// </summary>
	private void PrepareHolders()
	{
		leftHolder.transform.localPosition = new Vector2(-650f, leftHolder.transform.localPosition.y);
		centerHolder.transform.localPosition = new Vector2(-650f, centerHolder.transform.localPosition.y);
		rightHolder.transform.localPosition = new Vector2(650f, rightHolder.transform.localPosition.y);
		effectPanelCanvasGroup.alpha = 0f;
	}

	/// <summary>
	/// Holders slide to x ±75 and cards to x ±3.65 over animationInTime while the panel fades in.
	/// Cards keep their current y.
	/// </summary>
	private void StartEffect(AnimationType animationType, Action onAnimationInComplete)
	{
		activeEffectType = animationType;
		effectIsEnding = false;
		switch (animationType)
		{
		case AnimationType.SIDES:
			if (spawnedAnimatedPlayerCardLeft != null)
			{
				LeanTween.move(spawnedAnimatedPlayerCardLeft, new Vector3(-3.65f, spawnedAnimatedPlayerCardLeft.transform.localPosition.y, 0f), animationInTime).setEase(animationInEaseType);
			}
			if (spawnedAnimatedPlayerCardRight != null)
			{
				LeanTween.move(spawnedAnimatedPlayerCardRight, new Vector3(3.65f, spawnedAnimatedPlayerCardRight.transform.localPosition.y, 0f), animationInTime).setEase(animationInEaseType);
			}
			LeanTween.moveLocalX(leftHolder, -75f, animationInTime).setEase(animationInEaseType);
			LeanTween.moveLocalX(rightHolder, 75f, animationInTime).setEase(animationInEaseType);
			LeanTween.alphaCanvas(effectPanelCanvasGroup, 1f, animationInTime);
			break;
		case AnimationType.CENTER:
			LeanTween.moveLocalX(centerHolder, 0f, animationInTime).setEase(animationInEaseType);
			LeanTween.alphaCanvas(effectPanelCanvasGroup, 1f, animationInTime);
			break;
		}
		// The per-effect callback, usually sound, fires only once the slide-in has finished.
		LeanTween.delayedCall(animationInTime, (Action)delegate
		{
			if ((bool)this)
			{
				onAnimationInComplete();
			}
		});
		LeanTween.delayedCall(totalAnimationLength - animationInTime - animationOutTime, (Action)delegate
		{
			if ((bool)this)
			{
				EndEffect();
			}
		});
	}

	/// <summary>
	/// If the current page is not the match centre, nothing is animated, but effectIsEnding stays
	/// true. In that case neither onEffectEnd nor the card cleanup runs for this effect.
	/// </summary>
	public void EndEffect()
	{
		if (!effectIsEnding)
		{
			effectIsEnding = true;
			if (PageManager.Instance.CurrentPageState == PageState.Page_MatchCenter)
			{
				switch (activeEffectType)
				{
				// The cards return to their parked x of ±14 and the holders to ±650, which mirrors
				// the start positions.
				case AnimationType.SIDES:
					if (spawnedAnimatedPlayerCardLeft != null)
					{
						LeanTween.move(spawnedAnimatedPlayerCardLeft, new Vector3(-14f, spawnedAnimatedPlayerCardLeft.transform.localPosition.y, 0f), animationOutTime).setEase(animationInEaseType);
					}
					if (spawnedAnimatedPlayerCardRight != null)
					{
						LeanTween.move(spawnedAnimatedPlayerCardRight, new Vector3(14f, spawnedAnimatedPlayerCardRight.transform.localPosition.y, 0f), animationOutTime).setEase(animationInEaseType);
					}
					LeanTween.moveLocalX(leftHolder, -650f, animationOutTime).setEase(animationInEaseType);
					LeanTween.moveLocalX(rightHolder, 650f, animationOutTime).setEase(animationInEaseType);
					LeanTween.alphaCanvas(effectPanelCanvasGroup, 0f, animationOutTime);
					break;
				case AnimationType.CENTER:
					LeanTween.moveLocalX(centerHolder, 650f, animationOutTime).setEase(animationOutEaseType);
					LeanTween.alphaCanvas(effectPanelCanvasGroup, 0f, animationOutTime);
					break;
				}
				// After the out-tween, either the onEffectEnd handler runs or the cards are
				// destroyed here, never both. The log only appears when Config.DEBUG is set.
				LeanTween.delayedCall(animationOutTime, (Action)delegate
				{
					if ((bool)this && onEffectEnd != null)
					{
						onEffectEnd();
					}
					else if ((bool)this)
					{
						DestroyAnimatedPlayerCards();
					}
					if (Config.DEBUG)
					{
						AlreRix.Log("On Effect END");
					}
				});
			}
		}
	}

	/// <summary>
	/// Snaps to the hidden layout with zero-length tweens. Unlike EndEffect, it ignores
	/// effectIsEnding, never calls onEffectEnd, and destroys the cards even when the match centre
	/// page is not showing.
	/// </summary>
	public void EndEffectInstant()
	{
		if (PageManager.Instance.CurrentPageState == PageState.Page_MatchCenter)
		{
			switch (activeEffectType)
			{
			case AnimationType.SIDES:
				if (spawnedAnimatedPlayerCardLeft != null)
				{
					LeanTween.move(spawnedAnimatedPlayerCardLeft, new Vector3(-14f, spawnedAnimatedPlayerCardLeft.transform.localPosition.y, 0f), 0f);
				}
				if (spawnedAnimatedPlayerCardRight != null)
				{
					LeanTween.move(spawnedAnimatedPlayerCardRight, new Vector3(14f, spawnedAnimatedPlayerCardRight.transform.localPosition.y, 0f), 0f);
				}
				LeanTween.moveLocalX(leftHolder, -650f, 0f);
				LeanTween.moveLocalX(rightHolder, 650f, 0f);
				LeanTween.alphaCanvas(effectPanelCanvasGroup, 0f, 0f);
				break;
			case AnimationType.CENTER:
				LeanTween.moveLocalX(centerHolder, 650f, 0f);
				LeanTween.alphaCanvas(effectPanelCanvasGroup, 0f, 0f);
				break;
			}
		}
		DestroyAnimatedPlayerCards();
	}

	/// <summary>
	/// The image is activated every time because ClearDummies deactivates all three images.
	/// </summary>
	private void SetSprite(Image imageComponent, Sprite sprite)
	{
		imageComponent.gameObject.SetActive(value: true);
		imageComponent.sprite = sprite;
	}

	private void InstantiateEffect(GameObject obj, Transform parent)
	{
		GameObject instantiatedGameObject = null;
		InstantiateEffect(obj, parent, out instantiatedGameObject);
	}

	private void InstantiateEffect(GameObject obj, Transform parent, out GameObject instantiatedGameObject)
	{
		// Spawning at the origin and re-parenting with worldPositionStays false gives the prefab a
		// local position of zero inside the holder. Its scale is then forced to 1.
		GameObject instance = UnityEngine.Object.Instantiate(obj, Vector3.zero, Quaternion.identity);
		instance.transform.SetParent(parent, worldPositionStays: false);
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instantiatedGameObject = instance;
	}

	/// <summary>
	/// This overload clears both sides first, so single-card effects never show a leftover card
	/// from the other side.
	/// </summary>
	private void InstantiateAnimatedPlayerCard(MatchPlayer cardInfo, Alignment alignment, MatchEffectAnimatedPlayerCard.PlayerAnimation playerAnimation)
	{
		MatchEffectAnimatedPlayerCard spawnedPlayerCard = null;
		DestroyAnimatedPlayerCards();
		InstantiateAnimatedPlayerCard(cardInfo, alignment, playerAnimation, out spawnedPlayerCard);
	}

	/// <summary>
	/// The card is built by GenerateCard and then parked off-screen at the same x EndEffect returns
	/// it to. Any card already on that side is destroyed before its anchor field is replaced.
	/// </summary>
	private void InstantiateAnimatedPlayerCard(MatchPlayer cardInfo, Alignment alignment, MatchEffectAnimatedPlayerCard.PlayerAnimation playerAnimation, out MatchEffectAnimatedPlayerCard spawnedPlayerCard)
	{
		MatchEffectAnimatedPlayerCard matchEffectAnimatedPlayerCard = UnityEngine.Object.Instantiate(animatedPlayerCard);
		matchEffectAnimatedPlayerCard.GenerateCard(cardInfo, alignment, playerAnimation);
		spawnedPlayerCard = matchEffectAnimatedPlayerCard;
		if (alignment == Alignment.LEFT)
		{
			matchEffectAnimatedPlayerCard.cardAnchor.transform.localPosition = new Vector3(-14f, -3.35f, 0f);
			if (spawnedAnimatedPlayerCardLeft != null)
			{
				UnityEngine.Object.Destroy(spawnedAnimatedPlayerCardLeft.transform.parent.gameObject);
			}
			spawnedAnimatedPlayerCardLeft = matchEffectAnimatedPlayerCard.cardAnchor;
		}
		else
		{
			matchEffectAnimatedPlayerCard.cardAnchor.transform.localPosition = new Vector3(14f, -3.35f, 0f);
			if (spawnedAnimatedPlayerCardRight != null)
			{
				UnityEngine.Object.Destroy(spawnedAnimatedPlayerCardRight.transform.parent.gameObject);
			}
			spawnedAnimatedPlayerCardRight = matchEffectAnimatedPlayerCard.cardAnchor;
		}
	}

	/// <summary>
	/// The fields are not cleared here. Later null checks rely on Unity reporting destroyed objects
	/// as null, which only happens after the deferred Destroy completes.
	/// </summary>
	private void DestroyAnimatedPlayerCards()
	{
		if (spawnedAnimatedPlayerCardLeft != null)
		{
			UnityEngine.Object.Destroy(spawnedAnimatedPlayerCardLeft.transform.parent.gameObject);
		}
		if (spawnedAnimatedPlayerCardRight != null)
		{
			UnityEngine.Object.Destroy(spawnedAnimatedPlayerCardRight.transform.parent.gameObject);
		}
	}

	/// <summary>
	/// Each test trigger clears leftovers with ClearDummies and replays one effect for 3 s, passing
	/// dummy as both players.
	/// </summary>
	public void ShowGoalEffectTestTest()
	{
		ClearDummies();
		ShowMatchEffect(MatchEffect.GOAL, 3f, dummy, dummy);
	}

	public void ShowPenaltyGivenEffectTest()
	{
		ClearDummies();
		ShowMatchEffect(MatchEffect.PENALTYGIVEN, 3f, dummy, dummy);
	}

	public void ShowPenaltyMissEffectTest()
	{
		ClearDummies();
		ShowMatchEffect(MatchEffect.PENALTYMISS, 3f, dummy, dummy);
	}

	public void ShowInjuryEffectTest()
	{
		ClearDummies();
		ShowMatchEffect(MatchEffect.INJURY, 3f, dummy, dummy);
	}

	public void ShowYellowCardEffectTest()
	{
		ClearDummies();
		ShowMatchEffect(MatchEffect.YELLOW, 3f, dummy, dummy);
	}

	public void ShowRedCardEffectTest()
	{
		ClearDummies();
		ShowMatchEffect(MatchEffect.RED, 3f, dummy, dummy);
	}

	public void ShowYellowRedCardEffectTest()
	{
		ClearDummies();
		ShowMatchEffect(MatchEffect.YELLOWRED, 3f, dummy, dummy);
	}

	public void ShowWhistleEffectTest()
	{
		ClearDummies();
		ShowMatchEffect(MatchEffect.REFBLOW, 3f, dummy, dummy);
	}

	public void ShowSubCardEffectTest()
	{
		ClearDummies();
		ShowMatchEffect(MatchEffect.SUBSTITUTION, 3f, dummy, dummy);
	}

	public void ShowChangeTacticsEffectTest()
	{
		ClearDummies();
		ShowMatchEffect(MatchEffect.TACTICSCHANGE, 3f, dummy, dummy);
	}

	/// <summary>
	/// Resets to a blank state. It nulls the card fields, re-parks the holders and hides all three
	/// images. It then destroys holder children that carry a PlayerCardController2D, Animator or
	/// CanvasGroup, such as spawned whistles and arrows.
	/// </summary>
	private void ClearDummies()
	{
		DestroyAnimatedPlayerCards();
		spawnedAnimatedPlayerCardRight = null;
		spawnedAnimatedPlayerCardLeft = null;
		PrepareHolders();
		leftImageComponent.gameObject.SetActive(value: false);
		centerImageComponent.gameObject.SetActive(value: false);
		rightImageComponent.gameObject.SetActive(value: false);
		// A child with more than one of these components gets Destroy called once per match.
		// Children with none of them are kept.
		foreach (Transform leftChild in leftHolder.transform)
		{
			if (leftChild.GetComponent<PlayerCardController2D>() != null)
			{
				UnityEngine.Object.Destroy(leftChild.gameObject);
			}
			if (leftChild.GetComponent<Animator>() != null)
			{
				UnityEngine.Object.Destroy(leftChild.gameObject);
			}
			if (leftChild.GetComponent<CanvasGroup>() != null)
			{
				UnityEngine.Object.Destroy(leftChild.gameObject);
			}
		}
		foreach (Transform centerChild in centerHolder.transform)
		{
			if (centerChild.GetComponent<PlayerCardController2D>() != null)
			{
				UnityEngine.Object.Destroy(centerChild.gameObject);
			}
			if (centerChild.GetComponent<Animator>() != null)
			{
				UnityEngine.Object.Destroy(centerChild.gameObject);
			}
			if (centerChild.GetComponent<CanvasGroup>() != null)
			{
				UnityEngine.Object.Destroy(centerChild.gameObject);
			}
		}
		foreach (Transform rightChild in rightHolder.transform)
		{
			if (rightChild.GetComponent<PlayerCardController2D>() != null)
			{
				UnityEngine.Object.Destroy(rightChild.gameObject);
			}
			if (rightChild.GetComponent<Animator>() != null)
			{
				UnityEngine.Object.Destroy(rightChild.gameObject);
			}
			if (rightChild.GetComponent<CanvasGroup>() != null)
			{
				UnityEngine.Object.Destroy(rightChild.gameObject);
			}
		}
	}
}
