/*
 * Flashes a hero's sprites toward a configured colour and back again. Start gathers every child
 * SpriteRenderer, keeps the first one's material as the original and builds a clone from it.
 * SetFlash swaps all sprites to the clone and starts a timer at 1. Update counts that timer down,
 * drives the clone's lerp amount, and restores the original material when the timer reaches zero.
 * The battle config, the flash colour and the shader property IDs are static, so they are loaded
 * on the first Start and shared by every instance.
 */
using BrataRen.MergeKingdom.Data;
using BrataRen.Framework.Services;
using UnityEngine;
using UnityEngine.Rendering;

namespace BrataRen.MergeKingdom.Battle{

	public class BattleHeroHelper : MonoBehaviour {
		public AnchorPointController anchorController;
		public Transform contextUI;
		public SortingGroup sortingGroup;

		public AnchorPointController AnchorController {
			get { return anchorController; }
		}

		void Awake(){
			if (sortingGroup == null) {
				sortingGroup = GetComponent<SortingGroup> ();
			}
		}
		
		/// <summary>
		/// -1 marks that the property IDs have not been looked up yet.
		/// </summary>
		private static int colourID=-1,lerpID=-1;

		static Color flashColour;
		static BattleConfig config;
		
		float fFlashTime;
		
		SpriteRenderer[] sprites;
		Material origMaterial;
		Material matClone;
		int length;
		
		void Start(){
			if (config == null) {
				DataProvider dataProvider = ServiceLocator.Instance.GetService<DataProvider> ();
				config = dataProvider.GetBattleConfig ();
				flashColour = new Color (config.flashColour.x, config.flashColour.y, config.flashColour.z);
			}
			
			sprites = GetComponentsInChildren<SpriteRenderer>(true);
			length = sprites.Length;
			
			if (length > 0) {
				origMaterial = sprites[0].material;
				
				if (colourID == -1) {
					colourID = Shader.PropertyToID("_LerpColor");
					lerpID = Shader.PropertyToID("_LerpAmount");
				}
			}
			
			matClone = new Material(origMaterial);
		}
		
		// Update is called once per frame
		void Update () {
			if (fFlashTime > 0f) {
				// The timer falls from 1 to 0 over 1/flashSpeed seconds (flashSpeed 2 gives half a
				// second). Sin(PI*t) rises from 0 to a peak at t=0.5 and falls back to 0, so the
				// tint fades in and then out, peaking at flashIntensity.
				fFlashTime -= Time.deltaTime * config.flashSpeed;
				if (fFlashTime < 0f) {
					fFlashTime = 0f;
					SetMaterial(origMaterial);
				} else
					matClone.SetFloat(lerpID, Mathf.Lerp(0f, config.flashIntensity, Mathf.Sin(Mathf.PI * fFlashTime)));
			}
		}
		
		public void Reset(){
			SetMaterial(origMaterial);
			fFlashTime = 0f;
		}
		
		public void SetFlash(){
			SetMaterial(matClone);
			fFlashTime = 1f;
			matClone.SetColor(colourID, flashColour);
		}

		public SortingGroup GetSortingGroup() {
			return sortingGroup;
		}
		
		void SetMaterial(Material newMat){
			for(int i=0;i<length;i++)	sprites[i].material = newMat;
		}
	}
}
