// Stands in for the remote FTP site that FTPFileProcessing talks to: the real ftp-srv, serving one
// folder on 127.0.0.1 (passive data ports too) to the one user name and password it is started with,
// and listing files in the MS-DOS style that the page parses.
// Start: node server.js <folder> <port> <user> <password>
const path = require('path');
const { FtpSrv } = require('ftp-srv');

const [folder, port, user, password] = process.argv.slice(2);
const pad = (n) => String(n).padStart(2, '0');

// e.g. "12-13-26  05:59PM                   20 sampledownload1.txt"
function msDosLine(stat) {
  const t = new Date(stat.mtime);
  const hours = t.getHours() % 12 || 12;
  const date = `${pad(t.getMonth() + 1)}-${pad(t.getDate())}-${pad(t.getFullYear() % 100)}`;
  const time = `${pad(hours)}:${pad(t.getMinutes())}${t.getHours() < 12 ? 'AM' : 'PM'}`;
  const size = stat.isDirectory() ? '<DIR>' : String(stat.size);
  return `${date}  ${time} ${size.padStart(20)} ${stat.name}`;
}

// ftp-srv answers SIZE of an empty file with "213 File status", where an FTP site answers "213 0".
require('ftp-srv/src/commands/registration/size').handler = function ({ command }) {
  return Promise.resolve()
    .then(() => this.fs.get(command.arg))
    .then((stat) => this.reply(213, String(stat.size)), (err) => this.reply(550, err.message));
};

const quiet = { trace() {}, debug() {}, info() {}, warn() {}, error: console.error, fatal: console.error };
quiet.child = () => quiet;

const server = new FtpSrv({
  url: `ftp://127.0.0.1:${port}`,
  pasv_url: '127.0.0.1',
  pasv_min: Number(port) + 1,
  pasv_max: Number(port) + 100,
  file_format: msDosLine,
  log: quiet
});

server.on('login', ({ username, password: given }, resolve, reject) => {
  if (username === user && given === password) resolve({ root: path.resolve(folder) });
  else reject(new Error('Login incorrect'));
});

server.listen().then(() => console.log(`FTP site ${path.resolve(folder)} on ftp://127.0.0.1:${port}`));
