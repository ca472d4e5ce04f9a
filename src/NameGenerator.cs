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

        int Range = names.Length * sirnames.Length;

        string _result = string.Empty;

        string _temp_name = string.Empty;
        string _temp_sirname = string.Empty;

        for (int i = 0; i < Range; i++)
        {
            string r1;
            string r2;
            string Left;
            int counter = 0;
            while(true)
            {
                r1 = names[UnityEngine.Random.RandomRange(0, names.Length)];
                r2 = sirnames[UnityEngine.Random.RandomRange(0, sirnames.Length)];

                Left = r1 + " " + r2;

                if (NewNames.Contains(Left) == false && (_temp_name != r1) && (_temp_sirname != r2))
                    break;

                counter++;
                if (counter > 50000)
                    break;
            }

            _temp_name = r1;
            _temp_sirname = r2;

            if (counter >= 1500)
                Debug.LogError("duplicate " + Left);

            NewNames.Add(Left);

            _result += Left + "\n";
        }

        Debug.Log(_result);
    }

    void Update()
    {

    }

}
