// Stand-in for the data-binding library the HoleBall code uses under the namespace Gravity.DataBinding:
// the view models. A bindable object tells the bindings on it which property changed (SetProperty notifies
// only when the value really changes; NotifyAllPropertiesChanged refreshes every binding on it); a
// command is an action a view runs (a tap on a button bound to it).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Gravity.DataBinding
{
    public abstract class BindableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            NotifyPropertyChanged(propertyName);
            return true;
        }

        protected void NotifyPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        protected void NotifyAllPropertiesChanged() => NotifyPropertyChanged(null);
    }

    public abstract class BindableMonoBehaviour : MonoBehaviour, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            NotifyPropertyChanged(propertyName);
            return true;
        }

        protected void NotifyPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        protected void NotifyAllPropertiesChanged() => NotifyPropertyChanged(null);
    }

    public interface ICommand
    {
        void Execute(object parameter);
    }

    public class RelayCommand : ICommand
    {
        readonly Action execute;
        readonly Func<bool> canExecute;

        public RelayCommand(Action execute, Func<bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public void Execute(object parameter) { if (canExecute == null || canExecute()) execute(); }
    }
}
