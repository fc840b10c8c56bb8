/*
 * Builds, once in the constructor, a table that maps each mission to its short name, long name and
 * description lines, all fetched through the localization indexer with keys that begin with '#'.
 * MissionName only holds these three values. The getters read the table by mission,
 * GetFullDescription joins the lines with blank-line separators, and GetIndex derives a number
 * from the enum value alone. The table matches missions by their integer value through a nested
 * comparer.
 */
using System.Collections.Generic;
using System.Text;
using Evtebex.Collections;

/// <summary>
/// Plain holder: the names are fixed at construction, while Description stays open for appending.
/// </summary>
public class MissionName
{
    public readonly string Short;
    public readonly string Long;
    public IList<string> Description = new ZeroList<string>();

    public MissionName(string shortName, string longName)
    {
        Short = shortName;
        Long  = longName;
    }
}

namespace Mars
{
    public class MissionNames
    {
        /// <summary>
        /// Keys are compared through EnumEqualityComparer below. A mission with no entry makes
        /// every lookup method except GetIndex throw KeyNotFoundException.
        /// </summary>
        private Dictionary<Missions, MissionName> Names = new Dictionary<Missions, MissionName>(new EnumEqualityComparer());
        private ILocalization Localization;

        public MissionNames(ILocalization localization)
        {
            // Assigned first, so the field and the parameter refer to the same object; the
            // constructor below uses both spellings interchangeably.
            Localization = localization;

            // Scratch variables reused by every block: each block fetches the names, creates the
            // entry, then fetches and appends description lines in reading order.
            string shortName;
            string longName;
            string description;

            // Each key is the whole source text with a leading '#'. The strings are fetched once
            // here, so later lookups never consult the localization again.
            shortName = Localization["#M01DB"];
            longName = Localization["#DESERT BOOTCAMP"];
            Names[Missions.Tutorial] = new MissionName(shortName, longName);
            description = Localization["#2079 год. Борьба между силами Сопротивления и расой рептилоидов, пытающихся поработить Землю, идет уже второй год."];
            Names[Missions.Tutorial].Description.Add(description);
            description = Localization["#Уничтожение большей части высадившихся сил стало серьезным ударом по войскам Сопротивления."];
            Names[Missions.Tutorial].Description.Add(description);
            description = Localization["#Вместо победного шествия и освобождения всего региона от противника они вынуждены сдерживать контратаки рептилоидов и в спешке готовить замену для выбывших из строя солдат..."];
            Names[Missions.Tutorial].Description.Add(description);

            // Uses the same short-name key and the same three description keys as the Tutorial
            // entry; only the long-name key differs.
            shortName = Localization["#M01DB"];
            longName = Localization["#DESERT BOOTCAMP 2"];
            Names[Missions.AlmostReady] = new MissionName(shortName, longName);
            description = Localization["#2079 год. Борьба между силами Сопротивления и расой рептилоидов, пытающихся поработить Землю, идет уже второй год."];
            Names[Missions.AlmostReady].Description.Add(description);
            description = Localization["#Уничтожение большей части высадившихся сил стало серьезным ударом по войскам Сопротивления."];
            Names[Missions.AlmostReady].Description.Add(description);
            description = Localization["#Вместо победного шествия и освобождения всего региона от противника они вынуждены сдерживать контратаки рептилоидов и в спешке готовить замену для выбывших из строя солдат..."];
            Names[Missions.AlmostReady].Description.Add(description);

            shortName = localization["#M02LV"];
            longName = Localization["#DESERT LAKE VICTORY"];
            Names[Missions.DesertLakeVictory] = new MissionName(shortName, longName);

            description = localization["#Вторую попытку наступления командование Сопротивления предприняло не привлекая внимания противника - вначале на побережье высадилась и укрепила базу небольшая группа разведчиков."];
            Names[Missions.DesertLakeVictory].Description.Add(description);
            // The escaped quotes are part of the key string itself.
            description = localization["#Однако очень скоро близ форпоста были замечены группы \"ящериц\". Вашему отряду поставлена задача разобраться с ними и обезопасить базу от возможного нападения..."];
            Names[Missions.DesertLakeVictory].Description.Add(description);

            shortName = Localization["#M03DW"];
            longName = Localization["#DESERT WAR BEGINS"];
            Names[Missions.WarBegins] = new MissionName(shortName, longName);
            description = Localization["#Земляне собрали ударную группировку близ побережья Южной Африки и готовятся нанести удар по противнику, рассчитывая переломить ход кампании."];
            Names[Missions.WarBegins].Description.Add(description);
            description = Localization["#Разведка не обнаружила больших сил рептилоидов в этом районе и высадка по мнению командиров землян будет напоминать \"легкую прогулку\"..."];
            Names[Missions.WarBegins].Description.Add(description);

            shortName = Localization["#M04WT"];
            longName = Localization["#WILD WEST TURRETS"];
            Names[Missions.PermissionToLand] = new MissionName(shortName, longName);
            description = Localization["#Тактика применения тяжелого оружия оказалась удачной и пехота Сопротивления начала одерживать победы."];
            Names[Missions.PermissionToLand].Description.Add(description);
            description = Localization["#Рептилоиды отступили вглубь континента и неизвестно, какие сюрпризы они приготовили наступающему Сопротивлению..."];
            Names[Missions.PermissionToLand].Description.Add(description);

            shortName = Localization["#M05WI"];
            longName = Localization["#WINTER ISLANDS"];
            Names[Missions.GodBlessAviation] = new MissionName(shortName, longName);
            description = Localization["#Наступление объединенных сил Земли продолжилось, война была перенесена на территорию Антарктиды, где высадились самые крупные силы пришельцев."];
            Names[Missions.GodBlessAviation].Description.Add(description);
            description = Localization["#Земляне начали более активно применять авиацию, однако и пришельцы создали летающих тварей, которыми пытались оборонять подступы к своим базам..."];
            Names[Missions.GodBlessAviation].Description.Add(description);

            shortName = Localization["#M06BC"];
            longName = Localization["#BREAKING CAGES"];
            Names[Missions.BreakingCages] = new MissionName(shortName, longName);
            description = Localization["#Развитие контрнаступления на силы пришельцев в различных частях света стало требовать от землян большого количества солдат."];
            Names[Missions.BreakingCages].Description.Add(description);
            description = Localization["#Для этого были приняты меры по мобилизации всех имеющихся ресурсов. Сопротивления спланировало операцию по освобождению захваченных пришельцами людей, которую поручили вашему отряду."];
            Names[Missions.BreakingCages].Description.Add(description);

            shortName = Localization["#M07WB"];
            longName = Localization["#FAREWELL OUR BROTHER"];
            Names[Missions.FarewellOurBrother] = new MissionName(shortName, longName);
            description = Localization["#Ученые создали новые образцы оружия для борьбы с захватчиками, используя как свои разработки, так и технологии инопланетян."];
            Names[Missions.FarewellOurBrother].Description.Add(description);
            description = Localization["#С их помощью был достигнут перелом в войне, однако противник также постоянно создает новых существ. И ходят слухи о том, что у рептилоидов появился совершенно новый тип вооружения..."];
            Names[Missions.FarewellOurBrother].Description.Add(description);

            shortName = Localization["#M08DG"];
            longName = Localization["#DESERT GHOST"];
            Names[Missions.DesertGhost] = new MissionName(shortName, longName);
            description = Localization["#В схватке с механоидом пришельцев был смертельно ранен один из ваших друзей, теперь для Сопротивления становится делом чести выследить и уничтожить опасного противника!"];
            Names[Missions.DesertGhost].Description.Add(description);
            description = Localization["#Разведывательные группы прочесывают местность в районе прошлой битвы в поисках следов и вот, наконец, в штаб приходит сообщение о том, что он найден..."];
            Names[Missions.DesertGhost].Description.Add(description);

            shortName = Localization["#M09DK"];
            longName = Localization["#DESERT KNIGHT"];
            Names[Missions.DesertKnight] = new MissionName(shortName, longName);
            description = Localization["#В ходе боя земляне захватили информацию о том, что пришельцы заняли секретную лабораторию в Неваде, где раньше велись исследования в области робототехники."];
            Names[Missions.DesertKnight].Description.Add(description);
            description = Localization["#Отряд Сопротивления отправляется в пустыню на разведку..."];
            Names[Missions.DesertKnight].Description.Add(description);

            shortName = Localization["#M10JF"];
            longName = Localization["#DESERT JELLYFISH"];
            // Only one description line, so GetFullDescription returns a single paragraph followed
            // by two newlines for this mission.
            Names[Missions.DesertJellyfish] = new MissionName(shortName, longName);
            description = Localization["#Преследуя пирамиду пришельцев, земляне высадились в центральной части Африки. По информации разведки здесь была замечена активность около одного из заброшенных научных комплексов."];
            Names[Missions.DesertJellyfish].Description.Add(description);

            shortName = Localization["#M11BF"];
            longName = Localization["#WILD WEST BIG FISH"];
            Names[Missions.WildWestBigFish] = new MissionName(shortName, longName);
            description = localization["#Узнав как устроен рой пришельцев и в чем состоит роль \"вожаков\", Сопротивление решило нанести смертельный удар по противнику, уничтожив разом его \"мозговой центр\" по захвату Земли."];
            Names[Missions.WildWestBigFish].Description.Add(description);
            description = localization["#Для этого необходимо получить оружие из ядерных арсеналов поверженных армий Земли."];
            Names[Missions.WildWestBigFish].Description.Add(description);

            shortName = Localization["#M12DD"];
            longName = Localization["#DESERT DEFENSE"];
            Names[Missions.DesertDefense] = new MissionName(shortName, longName);
            description = Localization["#Пришельцы смогли перехватить отряд, доставляющий боеголовку на главную базу Землян и атаковали превосходящими силами."];
            Names[Missions.DesertDefense].Description.Add(description);
            description = Localization["#В последний момент была получена информация о том, что неподалеку есть старая военная база, пригодная для обороны..."];
            Names[Missions.DesertDefense].Description.Add(description);

            shortName = Localization["#M13RL"];
            longName = Localization["#WILD WEST RINGLEADER"];
            // Three description lines, so the full description for this mission has three
            // paragraphs.
            Names[Missions.WildWestRingleader] = new MissionName(shortName, longName);
            description = Localization["#Чтобы окончательно переломить ход борьбы в свою пользу землянам нужно уничтожить одного из \"вожаков\" - командиров пришельцев."];
            Names[Missions.WildWestRingleader].Description.Add(description);
            description = Localization["#Ученые считают, что после его ликвидации целый отряд захватчиков потеряет управление и будет небоеспособен."];
            Names[Missions.WildWestRingleader].Description.Add(description);
            description = Localization["#Так Сопротивление отработает эффективную тактику борьбы с \"ящерицами\" и сможет развернуть финальное наступление."];
            Names[Missions.WildWestRingleader].Description.Add(description);

            shortName = Localization["#M14WN"];
            longName = Localization["#WINTER NIGHTS"];
            Names[Missions.WinterNights] = new MissionName(shortName, longName);
            description = Localization["#Командование Сопротивления поставило задачу - прорвать оборону пришельцев на пути к их главной базе, где находятся \"вожаки\"."];
            Names[Missions.WinterNights].Description.Add(description);
            description = Localization["#Выполнение задания возложено на ваш отряд, который для этой цели будет усилен элитными войсками."];
            Names[Missions.WinterNights].Description.Add(description);

            // Last entry; any Missions value not assigned above has no entry in the table.
            shortName = Localization["#M15WF"];
            longName = Localization["#WINTER FINAL"];
            Names[Missions.WinterFinal] = new MissionName(shortName, longName);
            description = Localization["#После победы в прошлой битве оборона пришельцев прорвана и они в панике отступают. Войска Сопротивления наносят удары по противнику и уверенно продвигаются вперед."];
            Names[Missions.WinterFinal].Description.Add(description);
            description = Localization["#Но на пути солдат стоит несколько хорошо укрепленных баз противника - необходимо уничтожить их последний оплот на Земле!"];
            Names[Missions.WinterFinal].Description.Add(description);
        }

        public string GetShort(Missions mission)
        {
            return Names[mission].Short;
        }

        public string GetLong(Missions mission)
        {
            return Names[mission].Long;
        }

        /// <summary>
        /// Pure arithmetic on the enum's underlying value with no table lookup: value 0 gives 1 and
        /// value 13 gives 14, so this works even for missions with no entry.
        /// </summary>
        public int GetIndex(Missions mission)
        {
            return (int)mission + 1;
        }

        /// <summary>
        /// Returns the stored list itself, so a caller that adds to or changes it alters what every
        /// later call returns for that mission.
        /// </summary>
        public IList<string> GetDescription(Missions mission)
        {
            return Names[mission].Description;
        }

        /// <summary>
        /// Each line is followed by two newlines, so lines A and B give A, two newlines, B, two
        /// newlines, keeping the trailing separator. An empty description yields an empty string.
        /// </summary>
        public string GetFullDescription(Missions mission)
        {
            var description = new StringBuilder();
            var lines = Names[mission].Description;
            // The indexed loop follows the order of the Add calls in the constructor.
            for (int i = 0; i < lines.Count; ++i)
            {
                description.Append(lines[i]);
                description.Append("\n\n");
            }
            return description.ToString();
        }


        /// <summary>
        /// Matches missions by integer value, so two enum members sharing an underlying value count
        /// as one key. Hash codes come from the same integer, which keeps Equals and GetHashCode
        /// consistent.
        /// </summary>
        class EnumEqualityComparer : IEqualityComparer<Missions>
        {
            public bool Equals(Missions x, Missions y)
            {
                var a = (int)x;
                var b = (int)y;
                return a.Equals(b);
            }

            public int GetHashCode(Missions key)
            {
                return ((int)key).GetHashCode();
            }
        }
    }
}
