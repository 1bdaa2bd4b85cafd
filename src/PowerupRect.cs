using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// It is used by characters cards and shows up by changing its size.
/// </summary>
public class PowerupRect : MonoBehaviour
{
	public Transform PowerupRectTransform;

	[HideInInspector] public Image _powerupImage;

	private Color _powerUpImageColor;
	private RectTransform _powerupImageRect;
	private Vector2 _questionMarkReferenceSize;
	private Vector2 _defaultSize;

	private int _passiveSkillID;
	private int _passiveSkillPercentage;


	public void InitPowerupRect()
	{
		// The image is taken from the first child, so the prefab needs it there with an Image on
		// it.
		PowerupRectTransform = GetComponent<Transform>();
		_powerupImage = PowerupRectTransform.GetChild(0).GetComponent<Image>();
		_powerUpImageColor = _powerupImage.color;
		// Alpha is forced to 1 so SetPowerup always shows the icon fully opaque.
		_powerUpImageColor.a = 1f;
		_powerupImageRect = PowerupRectTransform.GetChild(0).GetComponent<RectTransform>();
		_defaultSize = _powerupImageRect.sizeDelta;
		_questionMarkReferenceSize = new Vector2(45.63f, 70f);

		ResetPowerupRect();

		var button = GetComponent<Button>();
		// The listener is added each time this runs, so calling it twice opens the tooltip twice
		// per click.
		button.onClick.AddListener(ShowTooltip);

		// The rect starts hidden, so some other code has to turn it on.
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// It applies coming passive skill to it's own image.
	/// </summary>
	public void SetPowerup(int id, int percentage)
	{
		_passiveSkillID = id;
		_passiveSkillPercentage = percentage;

		// The default size is restored before the new sprite, undoing any change made by the
		// question-mark sizing.
		_powerupImageRect.sizeDelta = _defaultSize;
		_powerupImage.sprite = BaseUIManager.Instance.SkillIconsData.GetSkillIcon(id);
		_powerupImage.color = _powerUpImageColor;
		_powerupImageRect.DOShakeScale(0.2f, 0.2f, 2, 20, true);
	}

	public void ResetPowerupRect()
	{
	}

	private void SetQuestionMark()
	{
		// Keeps the 45.63:70 aspect at the current height; a height of 70 gives a width of 45.63.
		float sizeX = _questionMarkReferenceSize.x * _powerupImageRect.sizeDelta.y / _questionMarkReferenceSize.y;
		_powerupImageRect.sizeDelta = new Vector2(sizeX, _powerupImageRect.sizeDelta.y);
		_powerupImage.sprite = BaseUIManager.Instance.IconData.QuestionMark;
	}

	/// <summary>
	/// Shows tooltip related with skill content and passed tooltip position which is calculated by giving object ID on scene,
	/// and showtype.
	/// </summary>
	public void ShowTooltip()
	{
		Tooltip.ShowTooltip(LanguageManager.TooltipContentType.PassiveSkillContent, _passiveSkillID);
		Tooltip.SetPercentage(_passiveSkillPercentage);
		Tooltip.SetPosition(gameObject);
	}
}
