/*
 * On start, prints a list of random pairings of a first name and a nickname to the Unity log;
 * nothing is stored or returned. It makes as many entries as there are possible pairs, which is 32
 * × 32 = 1024 with the arrays shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class NameGenerator : MonoBehaviour {

    
    void Start()
    {
        string[] names = new string[] { 

            "Дмитрий",
            "Денис",
            "Динар",
            "Артур",
            "Адам",
            "Генри",
            "Зигмунд",
            "Исаак",
            "Ким",
            "Кирилл",
            "Леон",
            "Марк",
            "Нильс",
            "Радик",
            "Рэй",
            "Роман",
            "Сергей",
            "Саид",
            "Томас",
            "Хабиб",
            "Чарльз",
            "Шамиль",
            "Эрик",
            "Юрий",
            "Потап",
            "Лев",
            "Ибрагим",
            "Глеб",
            "Гарри",
            "Антон",
            "Энтони",
            "Георг",
            };

        string[] sirnames = new string[]
        {
            "Скорострельный",
            "Дизель",
            "Спокойный",
            "Громкий",
            "Шут",
            "Угонщик",
            "Преступник",
            "Соляра",
            "Бензин",
            "Баранка",
            "Шустрый",
            "Пуля",
            "Бритва",
            "Бычара",
            "Дерзкий",
            "Ботан",
            "Бешенный",
            "Ствол",
            "Бульдог",
            "Патриот",
            "Шестерка",
            "Пистолет",
            "Револьвер",
            "Красавчик",
            "Рэпер",
            "Металлист",
            "Лирик",
            "Интернет",
            "Зверь",
            "Спиннер",
            "Малибу",
            "Вилка",

        };

        List<string> NewNames = new List<string>();

        // Range equals the number of distinct pairs, so the last draws must hunt for the few
        // combinations still unused.
        int Range = names.Length * sirnames.Length;

        string _result = string.Empty;

        string _temp_name = string.Empty;
        string _temp_sirname = string.Empty;

        for (int i = 0; i < Range; i++)
        {
            string _name;
            string _sirname;
            string _full_name;
            int counter = 0;
            while(true)
            {
                _name = names[UnityEngine.Random.RandomRange(0, names.Length)];
                _sirname = sirnames[UnityEngine.Random.RandomRange(0, sirnames.Length)];

                _full_name = _name + " " + _sirname;

                // A draw is kept only if the pair is new and neither part repeats the previous
                // entry's first name or nickname. After 50000 failed draws the last one is taken
                // anyway and may be a repeat.
                if (NewNames.Contains(_full_name) == false && (_temp_name != _name) && (_temp_sirname != _sirname))
                    break;

                counter++;
                if (counter > 50000)
                    break;
            }

            _temp_name = _name;
            _temp_sirname = _sirname;

            // Flags entries that needed 1500 or more redraws.
            if (counter >= 1500)
                Debug.LogError("duplicate " + _full_name);

            NewNames.Add(_full_name);

            _result += _full_name + "\n";
        }

        Debug.Log(_result);
    }

    void Update()
    {

    }

}
