/*
 * Describes one numbered step of a configuration sequence: its title, subtitle, icon and step
 * text, plus the adjacent pages given as types, not instances.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Lorbenia.eDesk.Bulk.Sender.App.ViewModel
{
    public interface IConfigPage
    {
        Type NextPage { get; }
        Type PreviousPage { get; }

        int StepNumber { get; }
        string StepDescription { get; }

        string Title { get; }
        string Subtitle { get; }
        string Icon { get; }
    }
}
