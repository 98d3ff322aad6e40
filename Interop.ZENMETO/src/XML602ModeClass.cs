namespace ZENMETO
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>XML602ModeClass является реализацией объектной модели для документов в формате 602XML</summary>
    [ClassInterface(ClassInterfaceType.None), Guid("7AEAE12D-6741-43DD-8E2F-72C90C69D793"), ComImport]
    public class XML602ModeClass : _XML602Mode, XML602Mode, XML602TextMode, _XML602ElementSelection
    {
        #region Методы XML602Mode

        /// <summary>Копирует выбранное содержимое в буфер обмена</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void Copy();

        /// <summary>Вставляет содержимое буфера обмена в место выбранного содержимого</summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Paste();

        /// <summary>Вырезает выбранное содержимое и помещает его в буфер обмена</summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Cut();

        /// <summary>Удаляет выбранное содержимое</summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Delete();

        /// <summary>Получает имя атрибута по индексу</summary>
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetAttributeName([In] int index);

        /// <summary>Получает значение атрибута</summary>
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetAttribute([In, MarshalAs(UnmanagedType.BStr)] string Name);

        /// <summary>Устанавливает значение атрибута</summary>
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetAttribute([In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.Struct)] object value);

        /// <summary>Вставляет фрейм в место выбранного содержимого</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x10)]
        public virtual extern void InsertFrame();

        /// <summary>Вставляет таблицу в место выбранного содержимого</summary>
        [DispId(0x11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void InsertTable([In] int columns, int rows);

        /// <summary>Выполняет действие над элементом</summary>
        /// <param name="elementName">Имя элемента</param>
        /// <param name="action">Действие</param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x13)]
        public virtual extern void DoElementAction([MarshalAs(UnmanagedType.BStr)] string elementName, etElemActionMask action);

        /// <summary>Запускает процесс поиска и/или замены текста</summary>
        /// <param name="texttofind">Текст для поиска</param>
        /// <param name="xpath">XPath-выражение</param>
        /// <param name="mask">Поисковая маска</param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(20)]
        public virtual extern void SearchText([MarshalAs(UnmanagedType.BStr)] string texttofind, [MarshalAs(UnmanagedType.BStr)] string xpath, etSearchMask mask);

        /// <summary>Открывает диалог установки параметров проверки орфографии</summary>
        [DispId(0x15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SpellDlg();

        /// <summary>Открывает диалог поиска в тексте</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x16)]
        public virtual extern void FindDlg();

        /// <summary>Открывает диалог поиска и замены в тексте</summary>
        [DispId(0x17)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void FindReplaceDlg();

        /// <summary>Вызывает поиск следующего вхождения искомого текста</summary>
        [DispId(0x18)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void FindNext();

        /// <summary>Проверяет присутствует ли искомый текст в недоступной для пользователя части XML-документа</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x19)]
        public virtual extern bool CanFindNext();

        /// <summary>Закрывает немодальный диалог</summary>
        [DispId(0x1a)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CloseModelessDlg();

        /// <summary>Вызывает диалог выбора языка документа</summary>
        [DispId(0x1b)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ChooseLanguageDlg();

        /// <summary>Вставляет элемент bullet в место выбранного содержимого</summary>
        [DispId(0x1d)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void InsertBullet();

        /// <summary>Вставляет элемент listnum в место выбранного содержимого</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(30)]
        public virtual extern void InsertNumbering();

        /// <summary>Вставляет элемент listitem в место выбранного содержимого</summary>
        [DispId(0x1f)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void InsertListItem();

        /// <summary>Вставляет элемент para в место выбранного содержимого</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x20)]
        public virtual extern void InsertPara();

        /// <summary>Вставляет элемент sect1 в место выбранного содержимого</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x21)]
        public virtual extern void InsertSection();

        /// <summary>Вставляет элемент sect2 в место выбранного содержимого</summary>
        [DispId(0x22)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void InsertSubSection();

        /// <summary>Вставляет элемент emphasis в место выбранного содержимого</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x23)]
        public virtual extern void InsertEmphasis();

        /// <summary>Вставляет элемент citetitle в место выбранного содержимого</summary>
        [DispId(0x24)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void InsertCitetitle();

        /// <summary>Вставляет фразу, ссылающуюся на элемент, указанный в linkID в место выбранного содержимого</summary>
        /// <param name="linkId">Ссылка на элемент за пределами текстового документа</param>
        /// <param name="text">Отображаемый пользователю текст</param>
        [DispId(0x25), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void InsertCrossRef([In, MarshalAs(UnmanagedType.BStr)] string linkId, [In, MarshalAs(UnmanagedType.BStr)] string text);

        /// <summary>Проверяет можно ли вставить элемент bullet в заданную позицию</summary>
        [DispId(0x26), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool CanInsertBullet();

        /// <summary>Проверяет можно ли вставить элемент listnum в заданную позицию</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x27)]
        public virtual extern bool CanInsertNumbering();

        /// <summary>Проверяет можно ли вставить элемент listitem в заданную позицию</summary>
        [DispId(40), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool CanInsertListItem();

        /// <summary>Проверяет можно ли вставить элемент para в заданную позицию</summary>
        [DispId(0x29), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool CanInsertPara();

        /// <summary>Проверяет можно ли вставить элемент sect1 в заданную позицию</summary>
        [DispId(0x2a), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool CanInsertSection();

        /// <summary>Проверяет можно ли вставить элемент sect2 в заданную позицию</summary>
        [DispId(0x2b), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool CanInsertSubSection();

        /// <summary>Проверяет можно ли вставить элемент emphasis в заданную позицию</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x2c)]
        public virtual extern bool CanInsertEmphasis();

        /// <summary>Проверяет можно ли вставить элемент citetitle в заданную позицию</summary>
        [DispId(0x2d), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool CanInsertCitetitle();

        /// <summary>Проверяет можно ли вставить перекрестную ссылку в позицию выбранного содержимого</summary>
        [DispId(0x2e), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool CanInsertCrossRef();

        /// <summary>Проверяет можно ли вставить элемент frame в заданную позицию</summary>
        [DispId(0x2f), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool CanInsertFrame();

        /// <summary>Проверяет можно ли вставить графический объект в место выбранного содержимого</summary>
        [DispId(0x30), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool CanInsertPicture();

        /// <summary>Проверяет можно ли вставить ссылку в место выбранного содержимого</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x31)]
        public virtual extern bool CanInsertLink();

        /// <summary>Вставляет элемент title в место выбранного содержимого</summary>
        [DispId(0x33), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void InsertTitle();

        /// <summary>Проверяет можно ли вставить элемент title в заданную позицию</summary>
        [DispId(0x34), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool CanInsertTitle();

        /// <summary>Вставляет новую закладку с заданым именем</summary>
        /// <param name="bkmkname">Имя закладки</param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x35)]
        public virtual extern void InsertBookmark([In, MarshalAs(UnmanagedType.BStr)] string bkmkname);

        /// <summary>Переходит к закладке с заданым именем</summary>
        /// <param name="bkmkname">Имя закладки</param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x36)]
        public virtual extern void GotoBookmark([In, MarshalAs(UnmanagedType.BStr)] string bkmkname);

        /// <summary>Удаляет закладку с указанным именем</summary>
        /// <param name="bkmkname">Имя закладки</param>
        [DispId(0x37), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void RemoveBookmark([In, MarshalAs(UnmanagedType.BStr)] string bkmkname);

        /// <summary>Вставляет в качестве формы ввода выбранное содержимое документа</summary>
        /// <param name="formFieldType">Тип формы ввода</param>
        /// <param name="datalink">Указатель на данные в документе данных</param>
        /// <param name="placeholderText">Текст подсказки</param>
        /// <param name="tooltipText">Текст всплывающей подсказки</param>
        /// <param name="dataType">Тип данных</param>
        [DispId(0x38), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetAsFormField([In] etFormFieldType formFieldType, [In, MarshalAs(UnmanagedType.BStr)] string datalink, [In, MarshalAs(UnmanagedType.BStr)] string placeholderText, [In, MarshalAs(UnmanagedType.BStr)] string tooltipText, [In, MarshalAs(UnmanagedType.BStr)] string dataType);

        /// <summary>Устанавливает атрибуты блочному элементу</summary>
        /// <param name="attrib">Тип атрибута блочному элементу</param>
        /// <param name="where">Позиция вставки</param>
        /// <param name="value">Значение атрибута</param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x39)]
        public virtual extern void SetBlockAttrib([In] etBlockAttribType attrib, [In] etPlacementType where, [In, MarshalAs(UnmanagedType.BStr)] string value);

        /// <summary>Снимает ограничения с режимом ввода текста</summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x3a)]
        public virtual extern void StartMeasureMode();

        /// <summary>Вставляет в позицию выбранного содержимого контрол checkbox</summary>
        /// <param name="dataElemName">Указатель на данные в документе данных</param>
        /// <param name="onValue">Значение, которое будет передано при выборе контрола</param>
        /// <param name="offValue">Значение, которое будет передано когда контрол не выбран</param>
        [DispId(0x3b), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void InsertFormCheckBox([In, MarshalAs(UnmanagedType.BStr)] string dataElemName, [In, MarshalAs(UnmanagedType.BStr)] string onValue, [In, MarshalAs(UnmanagedType.BStr)] string offValue);

        /// <summary>Проверяет можно ли вставить контрол checkbox в позицию выбранного содержимого</summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x3c)]
        public virtual extern bool CanInsertFormCheckBox();

        /// <summary>Создает из выбранного содержимого повторяемый раздел</summary>
        /// <param name="branchElementName">Имя ссылочного элемента</param>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x3d)]
        public virtual extern void SetAsRepetitionSection([In, MarshalAs(UnmanagedType.BStr)] string branchElementName);

        /// <summary>Клонирует повторяемый раздел</summary>
        [DispId(0x3e), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CloneRepeSection();

        /// <summary>Проверяет можно ли клонировать повторяемый раздел</summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x3f)]
        public virtual extern bool CanCloneRepeSection();

        /// <summary>Удаляет повторяющийся раздел</summary>
        [DispId(0x40), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void DeleteRepeSection();

        /// <summary>Вставляет в место выбранного содержимого документ указанный в параметре value</summary>
        /// <param name="value">Документ для вставки</param>
        [DispId(0x41), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void InsertDocument([MarshalAs(UnmanagedType.Struct)] object value);

        /// <summary>Отображает позицию выбранного содержимого, как активную (мигающий курсор)</summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x42)]
        public virtual extern void ShowActualPos();

        /// <summary>Вставляет в позицию выбранного содержимого элемент дропдауна</summary>
        /// <param name="dataElemName">Указатель на данные в документе данных</param>
        /// <param name="sIndexed">Признак того, что элемент списка указывается индексом</param>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x43)]
        public virtual extern void InsertFormListBox([In, MarshalAs(UnmanagedType.BStr)] string dataElemName, [In] bool sIndexed);

        /// <summary>Проверяет можно ли вставить элемент дропдауна в позицию выбранного содержимого</summary>
        [DispId(0x44), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool CanInsertFormListBox();

        /// <summary>Вставляет элемент выбора даты</summary>
        /// <param name="dataElemName">Указатель на данные в документе данных</param>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x45)]
        public virtual extern void InsertDatePicker([In, MarshalAs(UnmanagedType.BStr)] string dataElemName);

        /// <summary>Проверяет можно ли вставить элемента выбора даты в позицию выбранного содержимого</summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(70)]
        public virtual extern bool CanInsertDatePicker();

        /// <summary>Получает текущий активный элемента формы ввода</summary>
        /// <returns>Возвращает объект, представляющий форму ввода</returns>
        [DispId(0x47), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern XML602FormElement GetCurrentFormElement();

        /// <summary>Переходит к форме ввода</summary>
        /// <param name="pVal">Указывает на форму ввода перехода</param>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x48)]
        public virtual extern void GotoFormElement([In, MarshalAs(UnmanagedType.Interface)] XML602FormElement pVal);

        /// <summary>Вставляет в позицию выбранного содержимого форму ввода radio</summary>
        /// <param name="dataElemName">Указатель на данные в документе данных</param>
        /// <param name="onValue">Значение, передаваемое в документ данных в случае выбора данной формы ввода</param>
        [DispId(0x49), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void InsertFormRadio([In, MarshalAs(UnmanagedType.BStr)] string dataElemName, [In, MarshalAs(UnmanagedType.BStr)] string onValue);

        /// <summary>Вставляет в позицию выбранного содержимого форму ввода для числовых данных</summary>
        /// <param name="dataElemName">Указатель на данные в документе данных</param>
        /// <param name="Format">Формат данных</param>
        [DispId(0x4a), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void InsertFormNumber([In, MarshalAs(UnmanagedType.BStr)] string dataElemName, [In, MarshalAs(UnmanagedType.BStr)] string Format);

        /// <summary>Получает текущую активную секцию формы ввода</summary>
        /// <returns>Объект, представляющий повторяющийся раздел</returns>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4b)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern XML602FormElement GetCurrentFormSection();

        /// <summary>Проверяет можно ли выбранное содержимое преобразовать в индексный повторяющийся раздел</summary>
        [DispId(0x4c), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool CanSetAsRepetitionSection();

        /// <summary>Получает положение курсора на экране</summary>
        /// <param name="propX">Положение курсора по оси X</param>
        /// <param name="propY">Положение курсора по оси Y</param>
        [DispId(0x4d), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetCaretPosScreen(out int propX, out int propY);

        /// <summary>Проверяет можно ли удалить повторяемый раздел</summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4e)]
        public virtual extern bool CanDeleteRepeSection();

        /// <summary>Получает параметр текущей формы ввода</summary>
        /// <param name="fpt">Тип параметра текущей формы ввода</param>
        /// <returns>Значение параметра</returns>
        [DispId(0x4f), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetCurrentParamValue([In] etFormParamType fpt);

        /// <summary>Вставляет броукод в позицию выбранного содержимого</summary>
        /// <param name="value">Значение броукода</param>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(80)]
        public virtual extern void InsertBarcode([In, MarshalAs(UnmanagedType.BStr)] string value);

        /// <summary>Открывает диалог редактирования свойств броукода</summary>
        [DispId(0x51), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void EditBarcode();

        /// <summary>Проверяет можно ли вставить броукод в позицию выбранного содержимого</summary>
        [DispId(0x52), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool CanInsertBarcode();

        /// <summary>Проверяет можно ли редактировать броукод</summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x53)]
        public virtual extern bool CanEditBarcode();

        /// <summary>Создает из выбранного содержимого повторяемый индексный раздел</summary>
        /// <param name="branchElementName">Имя ссылочного элемента</param>
        /// <param name="Min">Минимальное значение</param>
        /// <param name="Max">Максимальное значение</param>
        [DispId(0x54), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetAsRepetitionSectionMM([In, MarshalAs(UnmanagedType.BStr)] string branchElementName, [MarshalAs(UnmanagedType.BStr)] string Min, [MarshalAs(UnmanagedType.BStr)] string Max);

        /// <summary>Запускает поиск и замену текста во всем содержимом редактора</summary>
        /// <param name="FindWhat">Искомый текст</param>
        /// <param name="ReplaceWith">Заменяющий текст</param>
        /// <param name="mask">Маска поиска</param>
        [DispId(0x55), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int ReplaceAll([MarshalAs(UnmanagedType.BStr)] string FindWhat, [MarshalAs(UnmanagedType.BStr)] string ReplaceWith, etSearchMask mask);

        /// <summary>Вставляет в позицию выбранного содержимого XML-фрагмент</summary>
        /// <param name="value">XML-фрагмент</param>
        [DispId(0x56), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void InsertFragment([In, MarshalAs(UnmanagedType.BStr)] string value);

        /// <summary>Устанавливает позицию в индексном повторяющемся разделе</summary>
        /// <param name="action">Действие</param>
        /// <param name="value">Значение</param>
        [DispId(0x57), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int SetRepeSectionStartIndex([In] etRepeSectIndex action, [In] int value);

        /// <summary>Проверяет можно ли изменить текущий элемент в индексном повторяющемся разделе</summary>
        /// <param name="lCurrentindex">Указывает текущий элемент</param>
        /// <returns>Значение true, если операция установки значения будет выполнена, false в противном случае</returns>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x58)]
        public virtual extern bool CanSetRepeSectionStartIndex(out int lCurrentindex);

        /// <summary>Получает текущий ордер в индексном повторяющемся разделе</summary>
        /// <param name="lCurrentindex">Текущий ордер</param>
        [DispId(0x59), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetCurrentSequence(out int lCurrentindex);

        /// <summary>Вставляет в текущую позицию параметры выбранного раздела</summary>
        /// <param name="branchElementName">Имя ссылочного элемента</param>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(90)]
        public virtual extern void InsertFrameParam([In, MarshalAs(UnmanagedType.BStr)] string branchElementName);

        /// <summary>Проверяет можно ли заменить изображение</summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x5b)]
        public virtual extern bool CanReplaceImage();

        /// <summary>Заменяет изображение, выбранное в настоящее время, на содержимое указанного файла</summary>
        /// <param name="imgsrc">Путь до файла с новым графическим содержимым</param>
        [DispId(0x5c), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ReplaceImage([In, MarshalAs(UnmanagedType.BStr)] string imgsrc);

        /// <summary>Устанавливает новое значение для параметра форматирования текста</summary>
        /// <param name="fpt">Тип параметра форматирования</param>
        /// <param name="prop">Значение параметров</param>
        [DispId(0x5d), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetTextFormatParam([In] etFormParamType fpt, [In, MarshalAs(UnmanagedType.Struct)] object prop);

        /// <summary>Разделяет списки с разрушительным эффектом</summary>
        /// <remarks>Разрывает элементы listnum, если курсор находится с вершине таблицы или таблица должна быть вставлена сразу после элемента listnum. Этот метод должен быть использован, когда элементы listnum не могут содержать в себе другие элементы</remarks>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x5e)]
        public virtual extern void BreakItemizedList();

        /// <summary>Вычисляет XPath выражение</summary>
        /// <param name="referenceNode">Контекст элемента</param>
        /// <param name="xpathexpr">XPath-выражение</param>
        /// <param name="pResult">Результат выполнения XPath-выражения</param>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x5f)]
        public virtual extern void EvalXPath([In, MarshalAs(UnmanagedType.BStr)] string referenceNode, [In, MarshalAs(UnmanagedType.BStr)] string xpathexpr, [MarshalAs(UnmanagedType.BStr)] out string pResult);

        /// <summary>Включает режим позиционирование по контейнерам</summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60)]
        public virtual extern void SetContainerSelectMode();

        /// <summary>Удаляет элемент listitem</summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x61)]
        public virtual extern void DeleteListItem();

        /// <summary>Удаляет элемент list</summary>
        [DispId(0x62), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void DeleteItemizedList();

        /// <summary>Получает текущий контекст XML-документа</summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x63)]
        public virtual extern void GetCurrentContext([MarshalAs(UnmanagedType.BStr)] out string pCurrent, [MarshalAs(UnmanagedType.BStr)] out string pParent, [MarshalAs(UnmanagedType.BStr)] out string pFirstChild, [MarshalAs(UnmanagedType.BStr)] out string pPrevElem, [MarshalAs(UnmanagedType.BStr)] out string pNextElem);

        /// <summary>Устанавливает набор атрибутов по умолчанию при вставке элемента</summary>
        /// <param name="pLib">Указатель на источник компонентной библиотеки</param>
        /// <param name="setname">Имя набора атрибутов</param>
        /// <param name="options">Идентификатор набора</param>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(100)]
        public virtual extern void SetClAttrSet([In, MarshalAs(UnmanagedType.Interface)] XML602CompLib pLib, [In, MarshalAs(UnmanagedType.BStr)] string setname, [In] int options);

        /// <summary>Вставляет содержимое формы ввода в соответствии с группой наборов данных</summary>
        [DispId(0x65), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CopyFieldContent();

        /// <summary>Вставляет элемент по указанному имени в позицию выбранного содержимого</summary>
        /// <param name="elementName">Имя вставляемого элемента</param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void InsertElement([MarshalAs(UnmanagedType.BStr)] string elementName);

        /// <summary>Перемещает вызывающий компонент к другому документ</summary>
        /// <param name="docKey">Дескриптор документа перемещения</param>
        /// <param name="MovementType">Тип перемещения</param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Move([In] tDocKey docKey, [In] tMovementType MovementType = tMovementType.etMove);

        /// <summary>Вставляет ссылку в текущую позицию выбранного содержимого</summary>
        /// <param name="linkUrl">Адрес ссылки</param>
        /// <param name="sInternalDestination">Признак того, что ссылка является внутренней по отношению к XML-документу</param>
        /// <param name="elementText">Текст ссылки</param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void InsertLink([MarshalAs(UnmanagedType.BStr)] string linkUrl, int sInternalDestination, [MarshalAs(UnmanagedType.BStr)] string elementText);

        /// <summary>Вставляет графический объект в текущую позициию выбранного содержимого</summary>
        /// <param name="linkUrl">Адрес ссылки</param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void InsertPicture([MarshalAs(UnmanagedType.BStr)] string linkUrl);

        /// <summary>Удаляет элемент table вместе с содержимым</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void DeleteTable();

        /// <summary>Добавляет строку в конец таблицы</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void AppendRow();

        /// <summary>Вставляет строку таблицы в место выделенного содержимого</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void InsertRow();

        /// <summary>Удаляет строку из таблицы в то место где находится выделенное содержимое</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void DeleteRow();

        /// <summary>Добавляет колонку в конец текущей строки таблицы</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void AppendColumn();

        /// <summary>Вставляет колонку в таблицу в место расположения выделенного содержимого</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void InsertColumn();

        /// <summary>Удаляет колонку из таблицы в то место где находится выделенное содержимое</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void DeleteColumn();

        /// <summary>Объединяет ячейки в одной строке</summary>
        /// <param name="sRight">Признак того, что ячейка справа объединяется с текущей</param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void JoinHorizontal(int sRight);

        /// <summary>Объединяет вместе ячейки в одной колонке</summary>
        /// <param name="sDown">Признак того, что ячейка снизу объединяется с текущей</param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void JoinVertical(int sDown);

        /// <summary>Делит ячейку в горизонтальной плоскости вдоль выбранного содержимого</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SplitHorizontal();

        /// <summary>Делит ячейку по вертикали вдоль выбранного содержимого</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SplitVertical();

        /// <summary>Устанавливает высоту строки таблицы</summary>
        /// <param name="__MIDL__XML602TextMode0000">Высоьа устанавливаемой строки</param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetRowHeight([MarshalAs(UnmanagedType.BStr)] string __MIDL__XML602TextMode0000);

        /// <summary>Устанавливает ширину колонки таблицы</summary>
        /// <param name="__MIDL__XML602TextMode0001">Ширина устанавливаемой колонки</param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetColumnWidth([MarshalAs(UnmanagedType.BStr)] string __MIDL__XML602TextMode0001);

        /// <summary>Вставляет графический объект в указанное место</summary>
        /// <param name="linkUrl">Имя файла графического объекта</param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void InsertEmbeddedPicture([MarshalAs(UnmanagedType.BStr)] string linkUrl);

        /// <summary>Вставляет текст в позицию выбранного содержимого</summary>
        /// <param name="text">Вставляемый текст</param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void InsertText([MarshalAs(UnmanagedType.BStr)] string text);

        /// <summary>Устанавливает ширину колонки таблицы с отображением специального диалога</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetTableColumnsWidthDlg();

        /// <summary>Устанавливает атрибуты таблицы</summary>
        /// <param name="attrib">Тип атрибута</param>
        /// <param name="where">Место значения атрибута</param>
        /// <param name="value">Значение атрибута</param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetTableParams([In] etTableAttribType attrib, [In] etTablePlacementType where, [In, MarshalAs(UnmanagedType.BStr)] string value);

        /// <summary>Получает информацию о позиции выбранного содержимого</summary>
        /// <param name="mask">Маска входящей информации о позиции в документе</param>
        /// <returns>Маска результирующей информации о позиции в документе</returns>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int GetPosInfo([In] int mask);

        #endregion

        #region Методы XML602ElementSelection

        /// <summary>Индекс активного элемента</summary>
        extern int _XML602ElementSelection.Active
        {
            // The Active index is implemented explicitly for _XML602ElementSelection, so it can
            // only be read or written through a reference of that interface type. A variable typed
            // as XML602ModeClass does not expose it, so cast to the interface first. The getter
            // has no managed body and is carried out by the runtime as a COM call on the
            // underlying object. Any range check or error for an index that does not match an
            // element happens on the native side.
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            // The setter passes the new index to the COM object as an input-only integer; nothing
            // is copied back into the caller's value after the call. Because this class also has
            // Reset and Next, which change which element is active, read Active again after
            // calling either of them rather than relying on a value read before.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        /// <summary>Сбрасывает активный элемент на значение первого по порядку</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Reset();

        /// <summary>Переходит к следующему элементу коллекции элементов выбора</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Next();

        /// <summary>Используется для переименования пользовательских элементов</summary>
        /// <param name="__MIDL___XML602ElementSelection0000">Новое имя всплывающей подсказки для выбранного пользовательского элемента</param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Rename([In, MarshalAs(UnmanagedType.BStr)] string __MIDL___XML602ElementSelection0000);

        /// <summary>Удаляет тэги текущего выбранного контейнера</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void RemoveConatainerTag();

        /// <summary>Сворачивает выбранный элемент списка</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Collapse();

        /// <summary>Разворачивает выбранный элемент списка</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Expand();

        /// <summary>Сворачивает все элементы списка</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CollapseAll();

        /// <summary>Разворачивает уровень списка</summary>
        /// <param name="Level">Выбранный уровень для разворачивания</param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ExpandLevel([In] int Level);

        /// <summary>Проверяет может ли выбранный элемент списка быть свернут</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool CanCollapse();

        /// <summary>Проверяет можно ли расширить выбранный элемент списка</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool CanExpand();

        /// <summary>Проверяет можно ли свернуть все элементы списка</summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool CanCollapseAll();

        /// <summary>Проверяет можно ли развернуть уровень списка</summary>
        /// <param name="Level">Уровень</param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool CanExpandLevel([In] int Level);

        /// <summary>Заменяет содержимое выбранного элемента списка</summary>
        /// <param name="__MIDL___XML602ElementSelection0001">Новое содержимое выбранного элемента</param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ReplaceElementContent([In, MarshalAs(UnmanagedType.BStr)] string __MIDL___XML602ElementSelection0001);

        /// <summary>Перемещает выбранный элемент списка</summary>
        /// <param name="__MIDL___XML602ElementSelection0002">Перемещение выбранного списка</param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void MoveElement(etDIMovementType __MIDL___XML602ElementSelection0002);

        /// <summary>Получает формат текущего графического содержимого</summary>
        /// <returns>Формат графического содержимого</returns>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern etImageFormat GetImageFormat();

        /// <summary>Сохраняет текущее графическое содержимое в файл</summary>
        /// <param name="FileName">Имя файла графического содержимого</param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SaveImage([In, MarshalAs(UnmanagedType.BStr)] string FileName);

        /// <summary>Получает информацию о выбранном графическом содержимом</summary>
        /// <param name="iParams">Параметр</param>
        /// <returns>Информация о выбранном графическом содержимом</returns>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetImageInformation([In] int iParams);

        /// <summary>Сохраняет текущее графическое содержимое в файл с форматом изображения указанным в imgFormat</summary>
        /// <param name="FileName">Имя файла для сохранения графического содержимого</param>
        /// <param name="imgFormat">Формат файла</param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SaveImageParam([In, MarshalAs(UnmanagedType.BStr)] string FileName, [In] etImageFormat imgFormat);

        #endregion
    }
}
