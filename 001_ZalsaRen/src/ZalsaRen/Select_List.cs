/*
 * Five classes each build a two-button set for a list dialog. Each button gets three state images
 * (normal, hover, pressed), made by loading a blank button background from resources and drawing a
 * caption image onto it at offset (4, 9). Every creation method takes an optional instance of its
 * own class. When that instance is null, the images are loaded and composed. Otherwise the button
 * image sets are taken from that instance, so the bitmaps are shared rather than loaded again. In
 * both cases the button sizes come from the normal-state image afterwards. A non-null share must
 * already have run its own creation method, or its button array is still null and indexing it
 * throws.
 */
namespace ZalsaRen
{
	/// <summary>
	/// Builds a Yes button at index 0 and a Cancel button at index 1, both on the backgrounds from
	/// the M-LIST button folder.
	/// </summary>
	class MySelect_MListGetDataButtons
	{
		/// <summary>
		/// Stays null until cre_GetData runs; callers index it as 0 = Yes, 1 = Cancel.
		/// </summary>
		public Y6Button[] GetData_Buttons;

		/// <summary>
		/// Replaces any earlier array on each call. Passing an already built instance as share
		/// reuses its images instead of loading and composing them again.
		/// </summary>
		public void cre_GetData(MySelect_MListGetDataButtons share)
		{
			this.GetData_Buttons = new Y6Button[2];
			this.GetData_Buttons[0] = new Y6Button("Yes_Button");
			this.GetData_Buttons[1] = new Y6Button("Cancel_Button");

			// Only the first instance in a group needs to pay for loading and drawing; later ones
			// pass that instance and take the else branch.
			if (share == null)
			{
				this.GetData_Buttons[0].ButtonImages = new Y6_Images();
				this.GetData_Buttons[1].ButtonImages = new Y6_Images();

				// These three bitmaps are drawn into in place and then handed to the button, so
				// they are not disposed here; the button's image set keeps them.
				System.Drawing.Image image77 = ResourceData.Load(@"\M-LIST\Image-Button\BN88x30_Gr77Plain_Nor.png");
				System.Drawing.Image image102 = ResourceData.Load(@"\M-LIST\Image-Button\BN88x30_Gr102oOr_Hov.png");
				System.Drawing.Image image51 = ResourceData.Load(@"\M-LIST\Image-Button\BN88x30_Gr51oDOr_Prs.png");
				// The caption is only a drawing source, so the using block disposes it once it has
				// been stamped onto all three backgrounds.
				using (System.Drawing.Image image = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_YES_80x12.png"))
				{
					using (System.Drawing.Graphics gra77 = System.Drawing.Graphics.FromImage(image77))
					{
						using (System.Drawing.Graphics gra102 = System.Drawing.Graphics.FromImage(image102))
						{
							using (System.Drawing.Graphics gra51 = System.Drawing.Graphics.FromImage(image51))
							{
								// The caption goes to the same point on every state image so the
								// text does not shift when the button changes state. If the sizes
								// in the file names hold (80x12 on 88x30), 4 + 80 + 4 = 88 and 9 +
								// 12 + 9 = 30, so the caption sits centred.
								gra77.DrawImage(image, 4, 9);
								gra102.DrawImage(image, 4, 9);
								gra51.DrawImage(image, 4, 9);
							}
						}
					}
				}

				this.GetData_Buttons[0].ButtonImages.OffNormal = image77;
				this.GetData_Buttons[0].ButtonImages.OffHover = image102;
				this.GetData_Buttons[0].ButtonImages.OffPressed = image51;

				// Fresh copies are loaded for the second button because the earlier bitmaps now
				// carry the Yes caption and belong to button 0; drawing Cancel into them would
				// overwrite both buttons' faces.
				image77 = ResourceData.Load(@"\M-LIST\Image-Button\BN88x30_Gr77Plain_Nor.png");
				image102 = ResourceData.Load(@"\M-LIST\Image-Button\BN88x30_Gr102oOr_Hov.png");
				image51 = ResourceData.Load(@"\M-LIST\Image-Button\BN88x30_Gr51oDOr_Prs.png");
				using (System.Drawing.Image image = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_CANCEL_80x12.png"))
				{
					using (System.Drawing.Graphics gra77 = System.Drawing.Graphics.FromImage(image77))
					{
						using (System.Drawing.Graphics gra102 = System.Drawing.Graphics.FromImage(image102))
						{
							using (System.Drawing.Graphics gra51 = System.Drawing.Graphics.FromImage(image51))
							{
								gra77.DrawImage(image, 4, 9);
								gra102.DrawImage(image, 4, 9);
								gra51.DrawImage(image, 4, 9);
							}
						}
					}
				}

				this.GetData_Buttons[1].ButtonImages.OffNormal = image77;
				this.GetData_Buttons[1].ButtonImages.OffHover = image102;
				this.GetData_Buttons[1].ButtonImages.OffPressed = image51;
			}
			else
			{
				// Shares the whole image set of the given instance, so the same bitmaps back both
				// instances' buttons.
				this.GetData_Buttons[0].ButtonImages = share.GetData_Buttons[0].ButtonImages;
				this.GetData_Buttons[1].ButtonImages = share.GetData_Buttons[1].ButtonImages;
			}

			// Size follows the normal-state bitmap. This line needs OffNormal to be non-null,
			// which in the shared case depends on the share instance having been built first.
			this.GetData_Buttons[0].Size = this.GetData_Buttons[0].ButtonImages.OffNormal.Size;
			this.GetData_Buttons[1].Size = this.GetData_Buttons[1].ButtonImages.OffNormal.Size;
		}
	}
	/// <summary>
	/// Same Yes/Cancel layout and background set as the GetData class, built by cre_SendData.
	/// </summary>
	class MySelect_MListSendDataButtons
	{
		/// <summary>
		/// Index 0 is Yes and index 1 is Cancel; null until cre_SendData runs.
		/// </summary>
		public Y6Button[] SendData_Buttons;

		/// <summary>
		/// With share null it loads and composes new images; otherwise it reuses share's image
		/// sets, which must already exist.
		/// </summary>
		public void cre_SendData(MySelect_MListSendDataButtons share)
		{
			this.SendData_Buttons = new Y6Button[2];
			this.SendData_Buttons[0] = new Y6Button("Yes_Button");
			this.SendData_Buttons[1] = new Y6Button("Cancel_Button");

			if (share == null)
			{
				this.SendData_Buttons[0].ButtonImages = new Y6_Images();
				this.SendData_Buttons[1].ButtonImages = new Y6_Images();

				System.Drawing.Image image77 = ResourceData.Load(@"\M-LIST\Image-Button\BN88x30_Gr77Plain_Nor.png");
				System.Drawing.Image image102 = ResourceData.Load(@"\M-LIST\Image-Button\BN88x30_Gr102oOr_Hov.png");
				System.Drawing.Image image51 = ResourceData.Load(@"\M-LIST\Image-Button\BN88x30_Gr51oDOr_Prs.png");
				// Each of the three state backgrounds receives the Yes caption at (4, 9), keeping
				// the text still across state changes.
				using (System.Drawing.Image image = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_YES_80x12.png"))
				{
					using (System.Drawing.Graphics gra77 = System.Drawing.Graphics.FromImage(image77))
					{
						using (System.Drawing.Graphics gra102 = System.Drawing.Graphics.FromImage(image102))
						{
							using (System.Drawing.Graphics gra51 = System.Drawing.Graphics.FromImage(image51))
							{
								gra77.DrawImage(image, 4, 9);
								gra102.DrawImage(image, 4, 9);
								gra51.DrawImage(image, 4, 9);
							}
						}
					}
				}

				this.SendData_Buttons[0].ButtonImages.OffNormal = image77;
				this.SendData_Buttons[0].ButtonImages.OffHover = image102;
				this.SendData_Buttons[0].ButtonImages.OffPressed = image51;


				// Reloaded so the Cancel caption is drawn onto clean backgrounds and not over the
				// Yes images now held by button 0.
				image77 = ResourceData.Load(@"\M-LIST\Image-Button\BN88x30_Gr77Plain_Nor.png");
				image102 = ResourceData.Load(@"\M-LIST\Image-Button\BN88x30_Gr102oOr_Hov.png");
				image51 = ResourceData.Load(@"\M-LIST\Image-Button\BN88x30_Gr51oDOr_Prs.png");
				using (System.Drawing.Image image = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_CANCEL_80x12.png"))
				{
					using (System.Drawing.Graphics gra77 = System.Drawing.Graphics.FromImage(image77))
					{
						using (System.Drawing.Graphics gra102 = System.Drawing.Graphics.FromImage(image102))
						{
							using (System.Drawing.Graphics gra51 = System.Drawing.Graphics.FromImage(image51))
							{
								gra77.DrawImage(image, 4, 9);
								gra102.DrawImage(image, 4, 9);
								gra51.DrawImage(image, 4, 9);
							}
						}
					}
				}

				this.SendData_Buttons[1].ButtonImages.OffNormal = image77;
				this.SendData_Buttons[1].ButtonImages.OffHover = image102;
				this.SendData_Buttons[1].ButtonImages.OffPressed = image51;
			}
			else
			{
				this.SendData_Buttons[0].ButtonImages = share.SendData_Buttons[0].ButtonImages;
				this.SendData_Buttons[1].ButtonImages = share.SendData_Buttons[1].ButtonImages;
			}

			// Takes each button's size from its normal image, the same as the other classes.
			this.SendData_Buttons[0].Size = this.SendData_Buttons[0].ButtonImages.OffNormal.Size;
			this.SendData_Buttons[1].Size = this.SendData_Buttons[1].ButtonImages.OffNormal.Size;
		}
	}
	/// <summary>
	/// Puts Cancel at index 0 and Ok at index 1, the reverse of the Yes/Cancel classes. It uses the
	/// backgrounds from the shared Button\s88x30 folder instead of the M-LIST ones.
	/// </summary>
	class MySelect_MListGettingDataButtons
	{
		public Y6Button[] GettingData_Buttons;

		public void cre_GettingData(MySelect_MListGettingDataButtons share)
		{
			this.GettingData_Buttons = new Y6Button[2];
			// Code that indexes this array must treat 0 as Cancel, since the order differs from
			// the Yes/Cancel sets.
			this.GettingData_Buttons[0] = new Y6Button("Cancel_Button");
			this.GettingData_Buttons[1] = new Y6Button("Ok_Button");

			if (share == null)
			{
				this.GettingData_Buttons[0].ButtonImages = new Y6_Images();
				this.GettingData_Buttons[1].ButtonImages = new Y6_Images();

				// The suffixes N, H and P match the normal, hover and pressed slots these images
				// are assigned to below.
				System.Drawing.Image imageN = ResourceData.Load(@"\Button\s88x30\BN88x30_Gr77oBk_OfNor.png");
				System.Drawing.Image imageH = ResourceData.Load(@"\Button\s88x30\BN88x30_Gr102oBk_OfHov.png");
				System.Drawing.Image imageP = ResourceData.Load(@"\Button\s88x30\BN88x30_Gr51oBk_OfPrs.png");
				using (System.Drawing.Image image = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_CANCEL_80x12.png"))
				{
					using (System.Drawing.Graphics graN = System.Drawing.Graphics.FromImage(imageN))
					{
						using (System.Drawing.Graphics graH = System.Drawing.Graphics.FromImage(imageH))
						{
							using (System.Drawing.Graphics graP = System.Drawing.Graphics.FromImage(imageP))
							{
								graN.DrawImage(image, 4, 9);
								graH.DrawImage(image, 4, 9);
								graP.DrawImage(image, 4, 9);
							}
						}
					}
				}

				this.GettingData_Buttons[0].ButtonImages.OffNormal = imageN;
				this.GettingData_Buttons[0].ButtonImages.OffHover = imageH;
				this.GettingData_Buttons[0].ButtonImages.OffPressed = imageP;

				// Fresh backgrounds for the Ok button, so its caption is not drawn onto the Cancel
				// images already assigned.
				imageN = ResourceData.Load(@"\Button\s88x30\BN88x30_Gr77oBk_OfNor.png");
				imageH = ResourceData.Load(@"\Button\s88x30\BN88x30_Gr102oBk_OfHov.png");
				imageP = ResourceData.Load(@"\Button\s88x30\BN88x30_Gr51oBk_OfPrs.png");
				using (System.Drawing.Image image = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_OK_80x12.png"))
				{
					using (System.Drawing.Graphics graN = System.Drawing.Graphics.FromImage(imageN))
					{
						using (System.Drawing.Graphics graH = System.Drawing.Graphics.FromImage(imageH))
						{
							using (System.Drawing.Graphics graP = System.Drawing.Graphics.FromImage(imageP))
							{
								graN.DrawImage(image, 4, 9);
								graH.DrawImage(image, 4, 9);
								graP.DrawImage(image, 4, 9);
							}
						}
					}
				}

				this.GettingData_Buttons[1].ButtonImages.OffNormal = imageN;
				this.GettingData_Buttons[1].ButtonImages.OffHover = imageH;
				this.GettingData_Buttons[1].ButtonImages.OffPressed = imageP;
			}
			else
			{
				// Reuses share's image sets, so share must have run cre_GettingData with its own
				// array filled.
				this.GettingData_Buttons[0].ButtonImages = share.GettingData_Buttons[0].ButtonImages;
				this.GettingData_Buttons[1].ButtonImages = share.GettingData_Buttons[1].ButtonImages;
			}

			this.GettingData_Buttons[0].Size = this.GettingData_Buttons[0].ButtonImages.OffNormal.Size;
			this.GettingData_Buttons[1].Size = this.GettingData_Buttons[1].ButtonImages.OffNormal.Size;
		}
	}
	/// <summary>
	/// Cancel at index 0 and Ok at index 1, but the Cancel button gets a single image for all three
	/// states, so its look does not change on hover or press.
	/// </summary>
	class MySelect_MListSendingDataButtons
	{
		public Y6Button[] SendingData_Buttons;

		public void cre_SendingData(MySelect_MListSendingDataButtons share)
		{
			this.SendingData_Buttons = new Y6Button[2];
			this.SendingData_Buttons[0] = new Y6Button("Cancel_Button");
			this.SendingData_Buttons[1] = new Y6Button("Ok_Button");

			if (share == null)
			{
				this.SendingData_Buttons[0].ButtonImages = new Y6_Images();
				this.SendingData_Buttons[1].ButtonImages = new Y6_Images();

				// Only the normal background is loaded for Cancel; that one bitmap serves every
				// state.
				System.Drawing.Image image = ResourceData.Load(@"\Button\s88x30\BN88x30_Gr77oBk_OfNor.png");
				// This caption file differs from the plain Cancel caption used by the other
				// classes.
				using (System.Drawing.Image image1 = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_CANCEL_80x12G128.png"))
				{
					using (System.Drawing.Graphics graN = System.Drawing.Graphics.FromImage(image))
					{
						graN.DrawImage(image1, 4, 9);
					}
				}
				// The chained assignment stores the same Image object in all three slots, so
				// disposing or drawing into one changes them all.
				this.SendingData_Buttons[0].ButtonImages.OffNormal = this.SendingData_Buttons[0].ButtonImages.OffHover = this.SendingData_Buttons[0].ButtonImages.OffPressed = image;

				// The Ok button gets three separate backgrounds, unlike Cancel above, so it keeps
				// distinct hover and pressed looks.
				System.Drawing.Image imageN = ResourceData.Load(@"\Button\s88x30\BN88x30_Gr77oBk_OfNor.png");
				System.Drawing.Image imageH = ResourceData.Load(@"\Button\s88x30\BN88x30_Gr102oBk_OfHov.png");
				System.Drawing.Image imageP = ResourceData.Load(@"\Button\s88x30\BN88x30_Gr51oBk_OfPrs.png");
				using (System.Drawing.Image image2 = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_OK_80x12.png"))
				{
					using (System.Drawing.Graphics graN = System.Drawing.Graphics.FromImage(imageN))
					{
						using (System.Drawing.Graphics graH = System.Drawing.Graphics.FromImage(imageH))
						{
							using (System.Drawing.Graphics graP = System.Drawing.Graphics.FromImage(imageP))
							{
								// The Ok caption goes at the same (4, 9) offset on each state
								// image.
								graN.DrawImage(image2, 4, 9);
								graH.DrawImage(image2, 4, 9);
								graP.DrawImage(image2, 4, 9);
							}
						}
					}
				}
				this.SendingData_Buttons[1].ButtonImages.OffNormal = imageN;
				this.SendingData_Buttons[1].ButtonImages.OffHover = imageH;
				this.SendingData_Buttons[1].ButtonImages.OffPressed = imageP;
			}
			else
			{
				// Copies share's image sets, including Cancel's single bitmap used for every
				// state.
				this.SendingData_Buttons[0].ButtonImages = share.SendingData_Buttons[0].ButtonImages;
				this.SendingData_Buttons[1].ButtonImages = share.SendingData_Buttons[1].ButtonImages;
			}

			// Both sizes come from the normal image, which for Cancel is the one shared bitmap.
			this.SendingData_Buttons[0].Size = this.SendingData_Buttons[0].ButtonImages.OffNormal.Size;
			this.SendingData_Buttons[1].Size = this.SendingData_Buttons[1].ButtonImages.OffNormal.Size;
		}
	}
	/// <summary>
	/// Same Yes/Cancel layout and M-LIST backgrounds as the GetData class; its creation method is
	/// also named cre_GetData.
	/// </summary>
	class MySelect_MListAllMemoryClearButtons
	{
		/// <summary>
		/// Index 0 is Yes and index 1 is Cancel; null until the creation method runs.
		/// </summary>
		public Y6Button[] AllMemoryClear_Buttons;

		/// <summary>
		/// Loads and composes when share is null; otherwise it takes share's image sets, which must
		/// already be built.
		/// </summary>
		public void cre_GetData(MySelect_MListAllMemoryClearButtons share)
		{
			this.AllMemoryClear_Buttons = new Y6Button[2];
			this.AllMemoryClear_Buttons[0] = new Y6Button("Yes_Button");
			this.AllMemoryClear_Buttons[1] = new Y6Button("Cancel_Button");

			if (share == null)
			{
				this.AllMemoryClear_Buttons[0].ButtonImages = new Y6_Images();
				this.AllMemoryClear_Buttons[1].ButtonImages = new Y6_Images();

				System.Drawing.Image image77 = ResourceData.Load(@"\M-LIST\Image-Button\BN88x30_Gr77Plain_Nor.png");
				System.Drawing.Image image102 = ResourceData.Load(@"\M-LIST\Image-Button\BN88x30_Gr102oOr_Hov.png");
				System.Drawing.Image image51 = ResourceData.Load(@"\M-LIST\Image-Button\BN88x30_Gr51oDOr_Prs.png");
				// The Yes caption is disposed after being drawn into all three state backgrounds.
				using (System.Drawing.Image image = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_YES_80x12.png"))
				{
					using (System.Drawing.Graphics gra77 = System.Drawing.Graphics.FromImage(image77))
					{
						using (System.Drawing.Graphics gra102 = System.Drawing.Graphics.FromImage(image102))
						{
							using (System.Drawing.Graphics gra51 = System.Drawing.Graphics.FromImage(image51))
							{
								gra77.DrawImage(image, 4, 9);
								gra102.DrawImage(image, 4, 9);
								gra51.DrawImage(image, 4, 9);
							}
						}
					}
				}

				this.AllMemoryClear_Buttons[0].ButtonImages.OffNormal = image77;
				this.AllMemoryClear_Buttons[0].ButtonImages.OffHover = image102;
				this.AllMemoryClear_Buttons[0].ButtonImages.OffPressed = image51;

				// Reloaded so Cancel's caption lands on clean backgrounds and not over button 0's
				// Yes images.
				image77 = ResourceData.Load(@"\M-LIST\Image-Button\BN88x30_Gr77Plain_Nor.png");
				image102 = ResourceData.Load(@"\M-LIST\Image-Button\BN88x30_Gr102oOr_Hov.png");
				image51 = ResourceData.Load(@"\M-LIST\Image-Button\BN88x30_Gr51oDOr_Prs.png");
				using (System.Drawing.Image image = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_CANCEL_80x12.png"))
				{
					using (System.Drawing.Graphics gra77 = System.Drawing.Graphics.FromImage(image77))
					{
						using (System.Drawing.Graphics gra102 = System.Drawing.Graphics.FromImage(image102))
						{
							using (System.Drawing.Graphics gra51 = System.Drawing.Graphics.FromImage(image51))
							{
								gra77.DrawImage(image, 4, 9);
								gra102.DrawImage(image, 4, 9);
								gra51.DrawImage(image, 4, 9);
							}
						}
					}
				}

				this.AllMemoryClear_Buttons[1].ButtonImages.OffNormal = image77;
				this.AllMemoryClear_Buttons[1].ButtonImages.OffHover = image102;
				this.AllMemoryClear_Buttons[1].ButtonImages.OffPressed = image51;
			}
			else
			{
				// Shares the image sets by assignment, so both instances display the same bitmaps.
				this.AllMemoryClear_Buttons[0].ButtonImages = share.AllMemoryClear_Buttons[0].ButtonImages;
				this.AllMemoryClear_Buttons[1].ButtonImages = share.AllMemoryClear_Buttons[1].ButtonImages;
			}

			// Sizes come from each normal-state image, so every button matches its background's
			// dimensions.
			this.AllMemoryClear_Buttons[0].Size = this.AllMemoryClear_Buttons[0].ButtonImages.OffNormal.Size;
			this.AllMemoryClear_Buttons[1].Size = this.AllMemoryClear_Buttons[1].ButtonImages.OffNormal.Size;
		}
	}
}
