using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using ALVAVIOSystem.Library;
using MasterOpc.Configurator;
using PrilaNo.Diagnostics;

namespace MasterOpc.Configurator.GUI
{
	/// <summary>
	/// Maps configuration elements to icon indexes in a shared ImageList. Images decoded from
	/// embedded data are added to the list once and their indexes are cached by image id.
	/// </summary>
	public class TreeImagesManager
	{
		private ImageList imageList;
		/// <summary>
		/// This field is not used by the code below; the transparent colour comes from each image
		/// description instead.
		/// </summary>
		private Color color	= Color.Lime;

		// ID интрумента -> индекс в списке картинок
		private Hashtable imageIds_ImageListIndexes = new Hashtable();

		public TreeImagesManager(ImageList imageList)
		{
			this.imageList  = imageList;
		}


		/// <summary>
		/// Получить индекс картинки в списке картинок
		/// </summary>
		/// <param name="element"></param>
		/// <returns>-1 - если не найден</returns>
		public int GetImageListIndex(ISchemeElement element)
		{
			int res = -1;
			if (element != null)
			{
				res = ImageListIndexFromDriver(element);
				if (res < 0)
				{
					res = ImageListIndexFromDefaults(element);
				}
			}
			return res;
		}


		/// <summary>
		/// Получить индекс картинки в списке картинок по умолчанию
		/// </summary>
		/// <param name="element"></param>
		/// <returns>-1 - если не найден</returns>
		private int ImageListIndexFromDefaults(ISchemeElement element)
		{
			int res = -1;
			if (element != null && element.TreeServices != null && element.Data != null)
			{
				// The root is recognised by reference equality with TreeServices.Root.
				if	( element == element.TreeServices.Root )
				{
					if	( element.Data.IsStarted )
						res = 1;
					else
						res = 2;
				}
				else if	( element.Data.IsStartable )
				{
					if	( element.Data.IsStarted )
						res = 5;
					else
						res = 4;
				}

					// DA переменные
					// HDA переменные
				else if	( element.Data.IsDaItem || element.Data.IsHdaItem )
				{
					res = 8;
				}

					// Обычные группы
				else
				{
					res = 3;
				}
			}
			return res;
		}

		
		/// <summary>
		/// Получить индекс картинки из драйвера
		/// </summary>
		/// <param name="element"></param>
		/// <returns></returns>
		private int ImageListIndexFromDriver(ISchemeElement element)
		{
			int res = -1;
			if (element != null && element.Data != null && element.Data.Description != null)
			{
				IElementDescription ed = element.Data.Description;

					// Давайм поищем, не указан ли для группы свойство значка
				string imageId = FindImageId(element);

					// Если указана
				if (!StringHlp.IsEmpty(imageId))
				{
					// The cache also holds -1 for ids that failed before, so a broken or missing
					// image is not looked up or decoded again.
					if (imageIds_ImageListIndexes.ContainsKey(imageId))
					{
						res = (int)imageIds_ImageListIndexes[imageId];
					}
					else
					{
							// Давайте поищем иконку по ее идентификатору
						ImageDescription idesc = ed.DescriptionsStorage.ImagesContext.FindImageDescription(imageId);
						if (idesc != null)
						{
							try
							{
							
								// Декодировать из Base64
								byte[] bytes = Convert.FromBase64String(idesc.Data);

								// Сделать картинку
								using (MemoryStream ms = new MemoryStream(bytes))
								{
									Image image = Image.FromStream(ms);

										// Добавим в список картинок
									res = imageList.Images.Add(image, idesc.TransparentColor);
								}

							}
							catch (Exception exc)
							{
								TraceHlp.WriteException(exc);
								// Ошибка в формате картинки
								res = -1;
							}
						}

						// Запоминаем в Hashtable, даже результат поиска (даже если упали с ошибкой).
						imageIds_ImageListIndexes[imageId] = res;
					}
				}
			}
			return res;
		}

		/// <summary>
		/// Возвращает идентификатор иконки. При этом, если группа запускаемая и запущена, то будет предложена картинка для работающего устройства
		/// </summary>
		/// <param name="element"></param>
		/// <returns></returns>
		private static string FindImageId(ISchemeElement element)
		{
			string res = null;
			if (element != null && element.Data != null)
			{
				// Если элемент запускаемый и стартованный
				if	( element.Data.IsStartable && element.Data.IsStarted)
				{
					// Иконка для запущенного в элементе
					res = ImageIdFromElement(element, PropertyDescription.StandardKinds.StartableTreeImage);
					if	( !StringHlp.IsEmpty(res) )
						return res;

					// Иконка для запущенного в категории
					res = ImageIdFromCategory(element, PropertyDescription.StandardKinds.StartableTreeImage);
					if	( !StringHlp.IsEmpty(res) )
						return res;
				}

				// Иконка в элементе
				res = ImageIdFromElement(element, PropertyDescription.StandardKinds.TreeImage);
				if	( !StringHlp.IsEmpty(res) )
					return res;

				// Иконка в категории
				{
					res = ImageIdFromCategory(element, PropertyDescription.StandardKinds.TreeImage);
					if	( !StringHlp.IsEmpty(res) )
						return res;
				}

			}
			return res;
		}

		/// <summary>
		/// Поиск иконки в категории элемента
		/// </summary>
		/// <param name="element"></param>
		/// <param name="kind"></param>
		/// <returns></returns>
		private static string ImageIdFromCategory(ISchemeElement element, string kind)
		{
			string res = null;
			if (element != null && element.Data != null && element.Data.Description != null)
			{
				IElementDescription ed = element.Data.Description;
				// The category description returned here is not checked for null before its
				// properties are read.
				CategoryDescription cd = ed.DescriptionsStorage.CategoryContext.GetCategoryDescription(ed.Category);
				res = ImageIdFromProperties(cd.PropertyDescriptions, kind);
			}
			return res;
		}
		
		/// <summary>
		/// Поиск иконки в элементе
		/// </summary>
		/// <param name="element"></param>
		/// <param name="kind"></param>
		/// <returns></returns>
		private static string ImageIdFromElement(ISchemeElement element, string kind)
		{
			if (element != null && element.Data != null && element.Data.Description != null && element.Data.Description.PropertyDescriptions != null)
			{
				return ImageIdFromProperties(element.Data.Description.PropertyDescriptions, kind);
			}
			return null;
		}

		/// <summary>
		/// Ищем в свойствах для элемента, группы свойство иконки для дерева и возвращаем его дефолтное значение
		/// </summary>
		/// <param name="propertyDescriptions"></param>
		/// <returns></returns>
		private static string ImageIdFromProperties(ICollection propertyDescriptions, string kind)
		{
			PropertyDescription pd = PropertyDescriptionHlp.FindByStandartKind(propertyDescriptions, kind);
			if (pd != null)
			{
				return pd.DefaultValue;
			}
			return null;
		}

	}
}
