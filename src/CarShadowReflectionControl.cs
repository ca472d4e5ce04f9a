/*
 * Darkens or restores the colours of a car's child meshes gradually rather than all at once. Init
 * collects the MeshRenderers of the direct children, MultipleRendersColor queues three staged
 * colours for each material that has _Color, and Update counts each queued entry down once per
 * frame and applies it when the count reaches zero. MemoryColors keeps the colour each renderer
 * and material index had before its first darkening, so a later call with 1 restores it. Init must
 * run first because it creates the lists the other methods use.
 */
using UnityEngine;
using System.Collections.Generic;

public class DelayedColor
{
	public int FrameCount;
	public int MaterialIndex;
	public MeshRenderer Render;
	public Color Color;

	public DelayedColor(MeshRenderer _render, Color _color, int _frames, int _mat_index)
	{
		Render = _render;
		Color = _color;
		MaterialIndex = _mat_index;
		FrameCount = _frames;
	}
}
public class MemoryColor
{
	public MeshRenderer Render;
	public Color Color;
	public int MaterialIndex;

	public MemoryColor(MeshRenderer _render, int _mat_index)
	{
		Render = _render;
		MaterialIndex = _mat_index;
		// Captures the colour the material has when the entry is created, before any queued change
		// is applied.
		Color = Render.materials[_mat_index].color;
	}
}

/**
 * Скрипт для работы тени автомобиля и её цвета в реальном времени.
 * Прикручивается к корневому объекту машины.
 * Ищет все объекты типа MeshRenderer в дочерних и меняет цвет, если этот объект имеет в своих материалах
 * шейдер с параметром цвета _Color
 */
public class CarShadowReflectionControl : MonoBehaviour
{
	public List<DelayedColor> DelayedColors;

	public List<MeshRenderer> Renders;
	public List<MemoryColor> MemoryColors;
	//метод вызывается при создании этого компонента
	public void Init()
	{
		Renders = new List<MeshRenderer>();
		DelayedColors = new List<DelayedColor>();

		MemoryColors = new List<MemoryColor>();


		//Получить ссылку на корневой трансформ модели
		Transform _tf = transform;

		//Поиск всех объектов типа MeshRenderer среди дочерних
		RecursivellyFindMeshRenderers(_tf);
	}

	//поиск всех объектов типа MeshRenderer среди дочерних
	public void RecursivellyFindMeshRenderers(Transform _tf)
	{
		// Only direct children of _tf are visited; children without a MeshRenderer are skipped.
		for (int i = 0; i < _tf.childCount; i++)
		{
			MeshRenderer _render = _tf.GetChild(i).GetComponent<MeshRenderer>();

			if (_render != null)
			{
				Renders.Add(_render);
			}
		}
	}


	//Подсветка или затемнение тени ТС 
	//_value - множитель цвета тени
	public void MultipleRendersColor(float _value)
	{
		//перебираем все рендеры в модели
		for (int i = 0; i < Renders.Count; i++)
		{
			MeshRenderer _render = Renders[i];

			//перебираем все материалы, где они есть
			for (int j = 0; j < _render.materials.Length; j++)
			{
				Material _mat = _render.materials[j];

				if (_mat.HasProperty("_Color"))
				{
					Color _old_color = _mat.color;

					Color _new_color = _old_color * _value;

					//Make memory copy of old color and set it in list of materials is not memorized
					if (_value != 1.0f)
					{
						// The colour is remembered only once per renderer and material index, so
						// repeated darkenings still restore the first, undarkened colour.
						if (MemoryColors.FindIndex(delegate(MemoryColor _c) { return _c.Render == _render && _c.MaterialIndex == j; }) == -1)
							MemoryColors.Add(new MemoryColor(_render, j));
					}
					else
					{
						//Время повышать шадов. возьмем цвет из памяти обратно
						MemoryColor _memory = MemoryColors.Find(delegate(MemoryColor _c) { return _c.Render == _render && _c.MaterialIndex == j; });
						// Without a remembered colour the target stays the current colour times 1.
						if (_memory != null)
							_new_color = _memory.Color;
					}

					float _save_a = _mat.color.a;

					// Staged blend, one step per frame: old red 0.8 with _value 0.5 gives target
					// 0.4, shown as 0.7 after one frame, 0.6 after two and 0.4 after three; alpha
					// is kept from the old colour.
					Color[] _colors = {
							_new_color,
							((_new_color + _old_color) / 2.0f),
							((_new_color + _old_color * 3.0f) / 4.0f)
					};

					for (int k = 0; k < _colors.Length; k++)
					{
						_colors[k].a = _save_a;
					}

					DelayedColors.Add(new DelayedColor(_render, _colors[0], 3, j));
					DelayedColors.Add(new DelayedColor(_render, _colors[1], 2, j));
					DelayedColors.Add(new DelayedColor(_render, _colors[2], 1, j));
				}

			}

		}
	}

	public void Update()
	{
		for (int i = 0; i < DelayedColors.Count; i++)
		{
			DelayedColor _col = DelayedColors[i];
			_col.FrameCount--;

			// An entry takes effect only on the frame its counter reaches exactly zero.
			if (_col.FrameCount == 0)
			{
				Material _mat = _col.Render.materials[_col.MaterialIndex];
				_mat.color = _col.Color;
				_col.Render.materials[_col.MaterialIndex] = _mat;
			}
		}
	}

}
