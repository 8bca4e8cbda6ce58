<StackPanel xmlns="http://schemas.microsoft.com/winfx/2006/xaml/presentation"
            xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml"
            Margin="10">
  <x:Code><![CDATA[
Sub Save
End Sub
  ]]></x:Code>
  <TextBlock Text="Form" FontSize="20"/>
  <TextBox Tag="FormToLoad;PICKER Form;STRING" FontSize="20" MinWidth="200"/>
  <TextBlock Text="Date" FontSize="20"/>
  <TextBox Tag="Date;AUTODATE" IsReadOnly="True" FontSize="20"/>
  <TextBlock Text="Notes" FontSize="20"/>
  <TextBox Tag="Notes;STRING" FontSize="20" MinWidth="200"/>
  <Button x:Name="SaveAsButton" Content="Save" FontSize="20"/>
</StackPanel>
